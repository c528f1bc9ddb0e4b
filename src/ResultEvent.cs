/*
 * Runs the result screen. It shows the last and best scores kept by the persistent SoundManager
 * and shows banner and full-screen ads. It also handles the buttons for restarting, opening the
 * leaderboard and sharing to Facebook.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;

public class ResultEvent : MonoBehaviour {

	public GameObject uiScore;
	public AudioClip clipButton;

	// Use this for initialization
	void Start () {
		// Both values use thousands grouping, so a score of 1234 with a best of 5678 shows
		// "1,234/5,678".
		uiScore.GetComponent<Text>().text = string.Format("{0:##,0}/{1:##,0}", SoundManager.instance.score, SoundManager.instance.maxScore);
		SoundManager.instance.ShowBannerAds(true);
		SoundManager.instance.ShowFullAds();
	}

	void OnRestart() {
		Application.LoadLevel(0);
		// The sound still plays after the scene load, because SoundManager survives scene changes.
		SoundManager.instance.PlayEfx(clipButton);
	}

	void OnGame() {
		SoundManager.instance.PlayEfx(clipButton);

		// Get board
		// 구글 플레이 게임즈 로그인 처리
		if (Social.localUser.authenticated == true) {
			Social.ShowLeaderboardUI();
		} else {
			// When the user is not signed in, this only starts sign-in. The board appears on a
			// later press.
			Social.localUser.Authenticate(SoundManager.instance.AuthenticateUser);
		}
	}

	void OnFB() {
		SoundManager.instance.PlayEfx(clipButton);

		if (FB.IsLoggedIn == false) {
			// Logs in first and returns without posting, so sharing needs another press after
			// login succeeds.
			FB.Login("publish_actions", SoundManager.instance.LoginCallback);
			return;
		}
		
		Debug.Log("FB Sharing...");

		string description = "I have punished them about " + SoundManager.instance.score +
			" mens. That's not enough!";

		FB.Feed(
			string.Empty,
			"https://play.google.com/store/apps/details?id=com.example.android.ninjarevenge",
			"Help me to Revenge!! Ninja Revenge",
			description,
			"He lost everthing. Bring them back!",
			"http://assets.example/ninjaavenger/Icon.png",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			null
			);
	}

	void OnInfo() {
		SoundManager.instance.PlayEfx(clipButton);
	}
}
