/*
 * Singleton wrapper around the Google Mobile Ads rewarded video. Start loads an AdMob ad only when
 * that network is selected. Each show call takes a set of five caller handlers. It detaches the
 * previous set from the ad's events, attaches the new one, and shows the ad if it is loaded. If it
 * is not loaded, it invokes the rewarded handler directly instead. Handler fields are static, so
 * the latest attached set is always known for removal. Every public path catches exceptions and
 * logs them.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdManager : TrickBehaviour2D {
    public static AdManager Instance; // The singleton instance of AdManager.
    /// <summary>
    /// Assigned only in RequestRewardBasedVideo, so it stays null unless Admob was the selected
    /// network at Start; the show and availability methods check or rely on it.
    /// </summary>
    private RewardBasedVideoAd _rewardBasedVideo;
    /// <summary>
    /// These five fields hold the delegates attached by the most recent show call, so the next call
    /// can detach exactly those before attaching its own.
    /// </summary>
    private static EventHandler<AdFailedToLoadEventArgs> _handleRewardBasedVideoFailedToLoad;
    private static EventHandler<Reward> _handleRewardBasedVideoRewarded;
    private static EventHandler<EventArgs> _handleRewardBasedVideoLeftApplication;
    private static EventHandler<EventArgs> _handleRewardBasedVideoClosed;
    private static EventHandler<EventArgs> _handleRewardBasedVideoAdStarted;

    public override void Awake() {
        base.Awake();
        // Each Awake overwrites Instance, so other code reaches whichever AdManager awoke last.
        Instance = this;
    }

    private void Start() {
        // Only Admob starts loading here; the Chartboost case does nothing, so with that network
        // no ad object is created.
        switch (GlobalDeclarations.SelectedAdNetwork) {
            case GlobalDeclarations.AdNetworks.Admob:
                RequestRewardBasedVideo();
                break;
            case GlobalDeclarations.AdNetworks.Chartboost:
                break;
        }
    }

    public bool IsRewardedVideoAvailable() {
        try {
            switch (GlobalDeclarations.SelectedAdNetwork) {
                case GlobalDeclarations.AdNetworks.Admob:
                    // False when Start never created the ad object or the SDK reports it not
                    // loaded yet; an exception also ends at the false below.
                    return _rewardBasedVideo != null && _rewardBasedVideo.IsLoaded();
                case GlobalDeclarations.AdNetworks.Chartboost:
                    return false;
            }
        } catch (Exception e) {
            Debug.Log("Exception:" + e.Message);
        }

        return false;
    }

    /// <summary>
    ///   Shows the rewarded video ad if loaded.
    /// </summary>
    public void ShowChartboostRewardedVideoAd(
        EventHandler<AdFailedToLoadEventArgs> HandleRewardBasedVideoFailedToLoad,
        EventHandler<Reward> HandleRewardBasedVideoRewarded, EventHandler<EventArgs> HandleRewardBasedVideoLeftApplication,
        EventHandler<EventArgs> HandleRewardBasedVideoClosed, EventHandler<EventArgs> HandleRewardBasedVideoAdStarted) {
        try {
            // Detaches the previous caller's handlers so they do not also fire for this showing;
            // the failed-to-load field serves as the marker that a set is attached.
            if (_handleRewardBasedVideoFailedToLoad != null) {
                // Remove old event handlers
                _rewardBasedVideo.OnAdFailedToLoad -= _handleRewardBasedVideoFailedToLoad;
                _rewardBasedVideo.OnAdRewarded -= _handleRewardBasedVideoRewarded;
                _rewardBasedVideo.OnAdLeavingApplication -= _handleRewardBasedVideoLeftApplication;
                _rewardBasedVideo.OnAdClosed -= _handleRewardBasedVideoClosed;
                _rewardBasedVideo.OnAdStarted -= _handleRewardBasedVideoAdStarted;
            }

            _handleRewardBasedVideoFailedToLoad = HandleRewardBasedVideoFailedToLoad;
            _handleRewardBasedVideoRewarded = HandleRewardBasedVideoRewarded;
            _handleRewardBasedVideoLeftApplication = HandleRewardBasedVideoLeftApplication;
            _handleRewardBasedVideoClosed = HandleRewardBasedVideoClosed;
            _handleRewardBasedVideoAdStarted = HandleRewardBasedVideoAdStarted;

            _rewardBasedVideo.OnAdFailedToLoad += _handleRewardBasedVideoFailedToLoad;
            _rewardBasedVideo.OnAdRewarded += _handleRewardBasedVideoRewarded;
            _rewardBasedVideo.OnAdLeavingApplication += _handleRewardBasedVideoLeftApplication;
            _rewardBasedVideo.OnAdClosed += _handleRewardBasedVideoClosed;
            _rewardBasedVideo.OnAdStarted += _handleRewardBasedVideoAdStarted;

            // With no ad loaded, the caller's rewarded handler runs at once with a null sender and
            // a null Reward, so handlers must accept null arguments.
            if (_rewardBasedVideo.IsLoaded())
                _rewardBasedVideo.Show();
            else
                HandleRewardBasedVideoRewarded.Invoke(null, null);
        } catch (Exception e) {
            Debug.Log("Exception:" + e.Message);
        }
    }

    public void ShowAdMobRewardedVideoAd(
        EventHandler<AdFailedToLoadEventArgs> HandleRewardBasedVideoFailedToLoad,
        EventHandler<Reward> HandleRewardBasedVideoRewarded, EventHandler<EventArgs> HandleRewardBasedVideoLeftApplication,
        EventHandler<EventArgs> HandleRewardBasedVideoClosed, EventHandler<EventArgs> HandleRewardBasedVideoAdStarted,
        bool straightToReward = false) {
        try {
            // With straightToReward set, or no ad object, the reward handler runs immediately and
            // nothing is attached; the caller must pass a non-null rewarded handler, or the
            // resulting exception is only logged.
            if (straightToReward || _rewardBasedVideo == null) {
                HandleRewardBasedVideoRewarded.Invoke(null, null);
                return;
            }

            // Here the rewarded field is the marker that a previous handler set is attached;
            // removing it first keeps each event holding only the latest caller's delegate.
            if (_handleRewardBasedVideoRewarded != null) {
                // Remove old event handlers
                _rewardBasedVideo.OnAdFailedToLoad -= _handleRewardBasedVideoFailedToLoad;
                _rewardBasedVideo.OnAdRewarded -= _handleRewardBasedVideoRewarded;
                _rewardBasedVideo.OnAdLeavingApplication -= _handleRewardBasedVideoLeftApplication;
                _rewardBasedVideo.OnAdClosed -= _handleRewardBasedVideoClosed;
                _rewardBasedVideo.OnAdStarted -= _handleRewardBasedVideoAdStarted;
            }

            _handleRewardBasedVideoFailedToLoad = HandleRewardBasedVideoFailedToLoad;
            _handleRewardBasedVideoRewarded = HandleRewardBasedVideoRewarded;
            _handleRewardBasedVideoLeftApplication = HandleRewardBasedVideoLeftApplication;
            _handleRewardBasedVideoClosed = HandleRewardBasedVideoClosed;
            _handleRewardBasedVideoAdStarted = HandleRewardBasedVideoAdStarted;

            _rewardBasedVideo.OnAdFailedToLoad += _handleRewardBasedVideoFailedToLoad;
            _rewardBasedVideo.OnAdRewarded += _handleRewardBasedVideoRewarded;
            _rewardBasedVideo.OnAdLeavingApplication += _handleRewardBasedVideoLeftApplication;
            _rewardBasedVideo.OnAdClosed += _handleRewardBasedVideoClosed;
            _rewardBasedVideo.OnAdStarted += _handleRewardBasedVideoAdStarted;

            // The timestamp is stored only when an ad is actually shown, as DateTime.Now in the
            // current culture's default string format; the not-loaded branch grants the reward
            // without touching it.
            if (_rewardBasedVideo.IsLoaded()) {
                _rewardBasedVideo.Show();
                PlayerPrefs.SetString(GlobalDeclarations.LastVideoSeenTimestamp, DateTime.Now.ToString());
            } else
                HandleRewardBasedVideoRewarded.Invoke(null, null);
        } catch (Exception e) {
            Debug.Log("Exception:" + e.Message);
        }
    }

    private void RequestRewardBasedVideo() {
        try {
            _rewardBasedVideo = RewardBasedVideoAd.Instance;

            // Remove old event handlers
            if (_rewardBasedVideo != null && _handleRewardBasedVideoFailedToLoad != null) {
                _rewardBasedVideo.OnAdFailedToLoad -= _handleRewardBasedVideoFailedToLoad;
                _rewardBasedVideo.OnAdRewarded -= _handleRewardBasedVideoRewarded;
                _rewardBasedVideo.OnAdLeavingApplication -= _handleRewardBasedVideoLeftApplication;
                _rewardBasedVideo.OnAdClosed -= _handleRewardBasedVideoClosed;
                _rewardBasedVideo.OnAdStarted -= _handleRewardBasedVideoAdStarted;

                _handleRewardBasedVideoFailedToLoad = null;
                _handleRewardBasedVideoRewarded = null;
                _handleRewardBasedVideoLeftApplication = null;
                _handleRewardBasedVideoClosed = null;
                _handleRewardBasedVideoAdStarted = null;
            }

            // Create an empty ad request.
            var request = new AdRequest.Builder().Build();

            // Load the rewarded video ad with the request.
            _rewardBasedVideo.LoadAd(request, GlobalDeclarations.AdUnitId);
        } catch (Exception e) {
            Debug.Log("Exception:" + e.Message);
        }
    }
}
