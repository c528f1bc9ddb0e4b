/*
 * Starts in a fresh title scene and exercises the menu buttons: paging through the how-to sheets,
 * signing in before the leaderboard, logging in before sharing, and the result screen's score
 * line, ads, share text and restart. Shown and Hidden treat a GameObject.Find hit as visible and a
 * null as hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {
    static void Shown(params string[] names) {
        Assert.All(names, name => Assert.NotNull(GameObject.Find(name)));
    }

    static void Hidden(params string[] names) {
        Assert.All(names, name => Assert.Null(GameObject.Find(name)));
    }

    [Fact]
    public void InfoPagesThroughTheHowToSheets() {
        Assert.Contains("sound: button", Run("OnInfo"));
        Shown("sheet1", "next", "close");
        Hidden("prev", "sheet2", "logo", "play", "leaderboard", "share", "info");
        // Four OnNext calls move from sheet1 to sheet5. The last sheet hides next, and OnPrev
        // brings it back.
        Run("OnNext", "OnNext", "OnNext", "OnNext");
        Shown("sheet5", "prev");
        Hidden("sheet4", "next");
        Run("OnPrev");
        Shown("sheet4", "prev", "next");
        Hidden("sheet5");
        Run("OnClose");
        Shown("logo", "play", "leaderboard", "share", "info");
        Hidden("howto", "sheet4", "close");
    }

    [Fact]
    public void LeaderboardSignsInFirstThenShowsTheBoardWithTheBestLoaded() {
        // The board holds the player's 42 and 7 plus another player's 99. While signed out, the
        // first OnGame only signs in. The second shows the board highest first, and maxScore is
        // the best of the player's own scores.
        Social.boards.Clear();
        Social.ReportScore(42, SoundManager.SOCIAL_LB_ID, result => { });
        Social.ReportScore(7, SoundManager.SOCIAL_LB_ID, result => { });
        Social.boards[SoundManager.SOCIAL_LB_ID].Add(new Social.Score { userID = "another-player", value = 99 });
        Social.localUser.authenticated = false;
        Assert.DoesNotContain("leaderboard", Run("OnGame"));
        Assert.True(Social.localUser.authenticated);
        // The best loaded is the player's own, not the board's top entry.
        Assert.Equal(42, SoundManager.instance.maxScore);
        Assert.Contains("leaderboard " + SoundManager.SOCIAL_LB_ID + ": 99, 42", Run("OnGame"));
    }

    [Fact]
    public void ShareLogsInFirstThenPostsTheScore() {
        FB.IsLoggedIn = false;
        SoundManager.instance.score = 12;
        // While logged out, the first OnFB only logs in. The second posts the score.
        string login = Run("OnFB");
        Assert.Contains("Logged in. ID: local-user", login);
        Assert.DoesNotContain("facebook post", login);
        Assert.Contains("My best punishment is 12 mens. How about you!", Run("OnFB"));
    }

    [Fact]
    public void ResultShowsScoreAndBestWithAdsAndRestartGoesBackToTheTitle() {
        SoundManager sound = SoundManager.instance;
        sound.maxScore = 0;
        Run("OnPlay", "wait 1");
        Camera.main.GetComponent<MainObject>().score = 1234;
        Transform actor = GameObject.Find("actor").transform;
        // A y of -4.6 is below the ground. After 4 s the result scene shows "1,234/1,234", because
        // the best was reset to 0 first.
        actor.position = new Vector3(actor.position.x, -4.6f);
        string result = Run("wait 4");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("1,234/1,234", Find<Text>("score").text);
        Assert.Contains("ad: banner shown", result);
        Assert.Contains("ad: full-screen ad shown", result);

        Assert.Contains("sound: button", Run("OnInfo"));
        Assert.Contains("leaderboard", Run("OnGame"));
        FB.IsLoggedIn = false;
        Assert.DoesNotContain("facebook post", Run("OnFB"));
        // Sharing from the result screen posts a different message from the title's share.
        Assert.Contains("I have punished them about 1234 mens.", Run("OnFB"));

        // Restart returns to level 0 and keeps the same single SoundManager.
        Assert.Contains("ad: banner shown", Run("OnRestart", "wait 0.1"));
        Assert.Equal(0, Application.loadedLevel);
        Assert.Same(sound, SoundManager.instance);
        Assert.Single(Named("SoundManager"));
        Shown("logo", "play");
    }
}
