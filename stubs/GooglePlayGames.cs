// Stand-in for the Google Play Games plug-in: activating it has nothing to do here, since the
// Social stand-in in UnityEngine.Parts.cs does the sign-in and the leaderboard itself.
namespace GooglePlayGames {
    public static class PlayGamesPlatform {
        public static void Activate() {
        }
    }
}

namespace GooglePlayGames.BasicApi {
}
