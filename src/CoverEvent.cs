/*
 * Runs the cover screen: a main menu, five how-to sheets paged through mState, and buttons for
 * play, the leaderboard and FB sharing. Each handler plays the button sound, and changeState maps
 * mState to which objects are active. Play hides the menu buttons and lets Update fade the logo
 * before scene 1 loads. Start shows the banner ad and requests an interstitial through
 * SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverEvent : MonoBehaviour {
    public AudioClip clipButton;
    public GameObject uiLogo;
    public GameObject uiPlay;
    public GameObject uiGame;
    public GameObject uiFB;
    public GameObject uiInfo;

    public GameObject uiHowToBG;
    public GameObject uiHowToClose;
    public GameObject uiHowToNext;
    public GameObject uiHowToPrev;
    public GameObject uiHowToSheet1;
    public GameObject uiHowToSheet2;
    public GameObject uiHowToSheet3;
    public GameObject uiHowToSheet4;
    public GameObject uiHowToSheet5;

    /// <summary>
    /// isPlayClick turns on the fade in Update; mImage is the logo Image, set in OnPlay before the
    /// fade starts.
    /// </summary>
    private bool isPlayClick = false;
    private float timeLapse = 0;
    private Image mImage;

    /// <summary>
    /// 0 is the main menu; 1 to 5 show how-to sheets 1 to 5.
    /// </summary>
    private int mState = 0;

    /// <summary>
    /// State 1 hides the menu and opens the how-to overlay at sheet 1; states 2 to 5 only swap
    /// sheets and arrows, so they rely on the overlay being open already. State 1 hides Prev and
    /// state 5 hides Next, which is what bounds paging to sheets 1 to 5.
    /// </summary>
    private void changeState() {
        switch (mState) {
            case 0:
                uiLogo.SetActive(true);
                uiPlay.SetActive(true);
                uiGame.SetActive(true);
                uiFB.SetActive(true);
                uiInfo.SetActive(true);
                uiHowToClose.SetActive(false);
                uiHowToBG.SetActive(false);
                break;
            case 1:
                uiLogo.SetActive(false);
                uiPlay.SetActive(false);
                uiGame.SetActive(false);
                uiFB.SetActive(false);
                uiInfo.SetActive(false);
                uiHowToClose.SetActive(true);
                uiHowToBG.SetActive(true);
                uiHowToPrev.SetActive(false);
                uiHowToNext.SetActive(true);
                uiHowToSheet1.SetActive(true);
                uiHowToSheet2.SetActive(false);
                uiHowToSheet3.SetActive(false);
                uiHowToSheet4.SetActive(false);
                uiHowToSheet5.SetActive(false);
                break;
            case 2:
                uiHowToPrev.SetActive(true);
                uiHowToNext.SetActive(true);
                uiHowToSheet1.SetActive(false);
                uiHowToSheet2.SetActive(true);
                uiHowToSheet3.SetActive(false);
                uiHowToSheet4.SetActive(false);
                uiHowToSheet5.SetActive(false);
                break;
            case 3:
                uiHowToPrev.SetActive(true);
                uiHowToNext.SetActive(true);
                uiHowToSheet1.SetActive(false);
                uiHowToSheet2.SetActive(false);
                uiHowToSheet3.SetActive(true);
                uiHowToSheet4.SetActive(false);
                uiHowToSheet5.SetActive(false);
                break;
            case 4:
                uiHowToPrev.SetActive(true);
                uiHowToNext.SetActive(true);
                uiHowToSheet1.SetActive(false);
                uiHowToSheet2.SetActive(false);
                uiHowToSheet3.SetActive(false);
                uiHowToSheet4.SetActive(true);
                uiHowToSheet5.SetActive(false);
                break;
            case 5:
                uiHowToPrev.SetActive(true);
                uiHowToNext.SetActive(false);
                uiHowToSheet1.SetActive(false);
                uiHowToSheet2.SetActive(false);
                uiHowToSheet3.SetActive(false);
                uiHowToSheet4.SetActive(false);
                uiHowToSheet5.SetActive(true);
                break;
        }
    }

	// Use this for initialization
	void Start () {
        mState = 0;

        SoundManager.instance.ShowBannerAds(true);
        SoundManager.instance.RequestInterstitial();
	}
    
    /// <summary>
    /// The logo Image is fetched here because Update reads it only once isPlayClick is set.
    /// </summary>
    private void OnPlay() {
        timeLapse = 1;
        isPlayClick = true;
        mImage = uiLogo.GetComponent<Image>();
        uiPlay.SetActive(false);
        uiGame.SetActive(false);
        uiFB.SetActive(false);
        uiInfo.SetActive(false);
        SoundManager.instance.PlayEfx(clipButton);
    }

    /// <summary>
    /// Opens the leaderboard if the local user is signed in; otherwise starts sign-in with
    /// SoundManager's callback, and this click opens no leaderboard.
    /// </summary>
    private void OnGame() {
        SoundManager.instance.PlayEfx(clipButton);
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        }
        else {
            Social.localUser.Authenticate(SoundManager.instance.AuthenticateUser);
        }
    }

    /// <summary>
    /// Without a login, logs in with SoundManager's LoginCallback; when logged in, posts a feed
    /// entry whose caption includes SoundManager.instance.score.
    /// </summary>
    private void OnFB() {
        SoundManager.instance.PlayEfx(clipButton);
        if (!FB.IsLoggedIn) {
            FB.Login("publish_actions", SoundManager.instance.LoginCallback);
        } else {
            Debug.Log("FB Sharing...");
            string msg = "My best punishment is " + SoundManager.instance.score + " mens. How about you!";
            FB.Feed(link: "https://play.google.com/store/apps/details?id=com.example.android.ninjarevenge", 
                    linkName: "Help me to Revenge!! Ninja Revenge",
                    linkCaption: msg,
                    linkDescription: "He lost everthing. Bring them back!",
                    picture: "http://assets.example/ninjaavenger/Icon.png");
        }
    }

    private void OnInfo() {
        SoundManager.instance.PlayEfx(clipButton);
        mState = 1;
        changeState();
    }

    private void OnClose() {
        SoundManager.instance.PlayEfx(clipButton);
        mState = 0;
        changeState();
    }

    /// <summary>
    /// Next and Prev move mState by one and redraw; the arrows hidden at sheets 1 and 5 keep it in
    /// range.
    /// </summary>
    private void OnNext() {
        SoundManager.instance.PlayEfx(clipButton);
        mState += 1;
        changeState();
    }
    
    private void OnPrev() {
        SoundManager.instance.PlayEfx(clipButton);
        mState -= 1;
        changeState();
    }

	// Update is called once per frame
	void Update () {
        // Lerping toward Color.clear with t = 2·deltaTime cuts every channel by the same fraction
        // each frame, about 3.3 % at 60 fps, so alpha falls from 1 to 0.2 in roughly 48 frames,
        // about 0.8 s. Then the logo is cleared, the fade stops and scene 1 loads.
        if (isPlayClick) {
            timeLapse -= Time.deltaTime;
            mImage.color = Color.Lerp(mImage.color, Color.clear, Time.deltaTime * 2);
            if (mImage.color.a <= 0.2f) {
                mImage.color = Color.clear;
                isPlayClick = false;
                Application.LoadLevel(1);
            }
        }
	}
}
