/*
 * Holds one object that persists across scenes. It plays sound effects over three rotating
 * sources, keeps the last and best scores, and reports a new best to the leaderboard. It signs in
 * to Google Play Games at start and loads the player's best score from the board. It also
 * initialises the Facebook SDK and loads a banner ad. Other scripts reach all of this through the
 * static instance.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// This is set by the first Awake. Later copies destroy themselves, so this field keeps
	/// pointing at the original.
	/// </summary>
	public static SoundManager instance;

	public AudioSource efxSound;
	public AudioSource efxSound2;
	public AudioSource efxSound3;
	public AudioSource musicSound;

	public static string SOCIAL_LB_ID = "YOUR_LEADERBOARD_ID";

	long mScore;

	GoogleMobileAds.Api.InterstitialAd interstitial = null;
	GoogleMobileAds.Api.BannerView bannerView = null;
	
	public long score {
		get {
			return mScore;
		}
		set {
			// A new best is stored and reported. With maxScore 10, setting 12 raises it to 12 and
			// reports it, while setting 8 changes only the current score.
			if (value > maxScore) {
				maxScore = value;

				// max score를 리더보드에 보관하자!
				Social.ReportScore(maxScore, SOCIAL_LB_ID, (bool result) => {
					if (result) {
						Debug.Log("Max Score Saved.");
					} else {
						Debug.Log("Max Score not Saved.");
					}
				});
			}
			mScore = value;
		}
	}
	
	public static float LowPitch = .65f;
	public static float LowVolume = .6f;
	
	public long maxScore;

	void Awake() {
		if (instance == null) {
			instance = this;

			PlayGamesPlatform.Activate();

			// The component stays disabled until the SDK finishes initialising and SetInit turns
			// it back on.
			enabled = false;
			FB.Init(SetInit, OnHideUnity);
			RequestBanner();
		} else if (instance != this) {
			Destroy(gameObject);
		}
		// This keeps the manager alive through scene loads, so score and audio carry over to the
		// result scene.
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		// Google Play G-Play Games 로그인
		Social.localUser.Authenticate(AuthenticateUser);
	}

	// G-Play Games 로그인 콜백
	public void AuthenticateUser(bool success) {
		if (success) {
			// 로그인이 성공하면 리더보드에서 내 최고점수를 얻어온다.
			Social.LoadScores(SOCIAL_LB_ID, (IScore[] scores) => {
				if (scores != null && scores.Length > 0) {
					foreach (IScore entry in scores) {
						if (entry.userID == Social.localUser.id) {
							maxScore = entry.value;
						}
					}
				}
			});
		} else {
			Debug.Log("Authentication failed.");
		}
	}

	/// <summary>
	/// Returns the first idle source out of three. If all three are playing, efxSound is reused and
	/// its current sound is cut off.
	/// </summary>
	AudioSource getSfxSource() {
		AudioSource using_source;
		if (efxSound.isPlaying == false) {
			using_source = efxSound;
		} else if (efxSound2.isPlaying == false) {
			using_source = efxSound2;
		} else if (efxSound3.isPlaying == false) {
			using_source = efxSound3;
		} else {
			using_source = efxSound;
		}
		return using_source;
	}
	
	public void PlayEfx(AudioClip clip) {
		AudioSource using_source = getSfxSource ();
		
		// Sources are shared, so volume and pitch are reset here to clear values left by the other
		// overloads.
		using_source.volume = 1.0f;
		using_source.pitch = 1.0f;
		
		using_source.clip = clip;
		using_source.Play();
	}

	public void PlayEfx(AudioClip clip, float volume) {
		AudioSource using_source = getSfxSource ();

		using_source.volume = volume;
		using_source.pitch = 1.0f;

		using_source.clip = clip;
		using_source.Play();
	}

	public void PlayEfx(AudioClip clip, float volume, float pitch) {
		AudioSource using_source = getSfxSource ();
		
		using_source.volume = volume;
		using_source.pitch = pitch;
		
		using_source.clip = clip;
		using_source.Play();
	}

	void SetInit() {
		Debug.Log ("SetInit");

		enabled = true;
		
		// "Start game" time - resume game and log
		if (FB.IsLoggedIn) {
			Debug.Log("Already logged in");
			OnLoggedIn();
		}
	}
	
	void OnHideUnity(bool isGameShown) {
		Debug.Log ("OnHideUnity");

		// Time.timeScale 0 freezes time-based motion while the SDK covers the game. A value of 1
		// restores normal speed.
		if (!isGameShown) {
			// "Pause game" time - pause game
			Time.timeScale = 0;
		} else {
			// "Resume game" time - resume game
			Time.timeScale = 1;
		}
	}

	public void LoginCallback(FBResult result) {
		Debug.Log ("LoginCallback");

		if (FB.IsLoggedIn) { OnLoggedIn(); }
	}

	public void OnLoggedIn() {
		Debug.Log("Logged in. ID: " + FB.UserId);
	}
	
	
	// ========== 구글 광고
	//--------------------- Banner 광고
	void RequestBanner() {
		string adUnitId;

		adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// ad banner를 BANNER 사이즈로 새로 정의하고, 화면의 하단에 배치한다.
		bannerView = new GoogleMobileAds.Api.BannerView(
			adUnitId,
			GoogleMobileAds.Api.AdSize.Banner,
			GoogleMobileAds.Api.AdPosition.Bottom);
		
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		
		// The banner is loaded once at startup. Scenes then only show or hide it through
		// ShowBannerAds.
		bannerView.LoadAd(request);
	}
	//--------------------- !Banner 광고
	
	
	//--------------------- fullscreen 광고
	public void RequestInterstitial() {
		string adUnitId;
		
		adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
		
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}
	//--------------------- !fullscreen 광고
	
	public void ShowBannerAds(bool show){
		if (show) {
			bannerView.Show();
		} else {
			bannerView.Hide();
		}
	}

	public void ShowFullAds() {
		// The interstitial is shown only when its ad has finished loading. Otherwise nothing
		// happens.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
	}
}
