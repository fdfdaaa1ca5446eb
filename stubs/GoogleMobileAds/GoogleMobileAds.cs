// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): the rewarded video "loads" at
// once and Show raises opening, started, rewarded and closed, in that order, without any video.
// Only a test may make the user tap the ad and leave the application, through TestLeavesApplication.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance { get { return _instance; } }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Set only by a test: when true, Show raises leaving application before closed, as when the user
        /// taps the ad and comes back. Default false; nothing in the game or host sets it.
        /// </summary>
        public static bool TestLeavesApplication;

        private bool _loaded;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            _loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <summary>A shown ad is used up, as with the real service: LoadAd must be called again.</summary>
        public void Show()
        {
            if (!_loaded)
                return;
            _loaded = false;
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null)
                OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            if (TestLeavesApplication && OnAdLeavingApplication != null)
                OnAdLeavingApplication(this, EventArgs.Empty);
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
