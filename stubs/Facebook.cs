// Stand-in for the Facebook SDK (FB, FBResult): a local user logs in at once, and a feed post is
// printed as the player would see it. No network, no real account.
using System;

public class FBResult {
}

public static class FB {
    public static bool IsLoggedIn { get; set; }
    public static string UserId { get; private set; }

    public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
        onInitComplete();
    }

    public static void Login(string scope, Action<FBResult> callback) {
        IsLoggedIn = true;
        UserId = "local-user";
        callback(new FBResult());
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
                            string linkDescription = "", string picture = "", string mediaSource = "",
                            string actionName = "", string actionLink = "", string reference = "",
                            object properties = null, Action<FBResult> callback = null) {
        Console.WriteLine("facebook post by " + UserId + ": " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + link + " | " + picture);
        callback?.Invoke(new FBResult());
    }
}
