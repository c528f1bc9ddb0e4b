// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): loading marks an ad loaded, and showing or
// hiding prints what the player would see. No ad is fetched.
using System;

namespace GoogleMobileAds.Api {
    public enum AdSize { Banner }

    public enum AdPosition { Bottom }

    public class AdRequest {
        public class Builder {
            public AdRequest Build() {
                return new AdRequest();
            }
        }
    }

    public class BannerView {
        readonly AdPosition position;
        bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position) {
            this.position = position;
        }

        public void LoadAd(AdRequest request) {
            loaded = true;
        }

        public void Show() {
            Console.WriteLine(loaded ? "ad: banner shown at the " + position.ToString().ToLower() : "ad: no banner loaded");
        }

        public void Hide() {
            Console.WriteLine("ad: banner hidden");
        }
    }

    public class InterstitialAd {
        bool loaded;

        public InterstitialAd(string adUnitId) {
        }

        public void LoadAd(AdRequest request) {
            // Here IsLoaded turns true right after LoadAd, sending nothing; the real plug-in turns
            // it true only once an ad arrives.
            loaded = true;
        }

        public bool IsLoaded() {
            return loaded;
        }

        public void Show() {
            Console.WriteLine("ad: full-screen ad shown");
        }
    }
}
