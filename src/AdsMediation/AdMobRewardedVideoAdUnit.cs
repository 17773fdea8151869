/*
 * Wraps the shared rewarded video ad object for one ad unit Id. Cache hooks its close, reward and
 * load-failure events and starts a load, and Show plays the ad once it has loaded or reports
 * Failed at once. The reward event only sets a flag. Closing turns that flag into Finished or
 * Skipped, detaches the handlers and passes the result to the stored callback. A failed load also
 * detaches everything, so Cache must be called again before the next Show can succeed.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace RalmeNex.AdsMediation
{
    public class AdMobRewardedVideoAdUnit
    {
        public const string NetworkId = "Admob";

        private RewardBasedVideoAd rewardedVideo;

        private bool rewardedVideoCompleted;

        private Action<AdsShowResult> rewardedVideoDelegate;

        public AdMobRewardedVideoAdUnit(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public bool IsAvailable
        {
            get { return rewardedVideo != null && rewardedVideo.IsLoaded(); }
        }

        public void Cache()
        {
            // While a video object is held, Cache does nothing, so repeated calls start no second
            // load until a close or a load failure releases it.
            if (rewardedVideo == null)
            {
                rewardedVideo = RewardBasedVideoAd.Instance;
                rewardedVideo.OnAdClosed += OnRewardedVideoClose;
                rewardedVideo.OnAdRewarded += OnRewardedVideoCompleted;
                rewardedVideo.OnAdFailedToLoad += OnRewardedVideoFailedToLoad;
                var request = new AdRequest.Builder().Build();
                rewardedVideo.LoadAd(request, Id);
            }
        }

        public void Show(Action<AdsShowResult> callback)
        {
            if (IsAvailable)
            {
                // The callback is not invoked here; OnRewardedVideoClose delivers the result when
                // the ad is dismissed.
                rewardedVideoDelegate = callback;
                rewardedVideo.Show();
            }
            else if (callback != null)
            {
                callback(new AdsShowResult(NetworkId, Id, AdsShowResult.State.Failed));
            }
        }

        private void DestroyRewardedVideo()
        {
            if (rewardedVideo != null)
            {
                rewardedVideo.OnAdClosed -= OnRewardedVideoClose;
                rewardedVideo.OnAdRewarded -= OnRewardedVideoCompleted;
                rewardedVideo.OnAdFailedToLoad -= OnRewardedVideoFailedToLoad;
                rewardedVideo = null;
            }

            // Cleared here so a reward from an earlier showing cannot make the next close report
            // Finished.
            rewardedVideoCompleted = false;
        }

        private void OnRewardedVideoCompleted(object sender, EventArgs args)
        {
            rewardedVideoCompleted = true;
        }

        private void OnRewardedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("Admob Ads Load Did Fail with error " + Id);
            Debug.Log(e.Message);
            DestroyRewardedVideo();
        }

        private void OnRewardedVideoClose(object sender, EventArgs args)
        {
            // The flag must be read before DestroyRewardedVideo clears it; a close without any
            // reward event gives Skipped.
            var state = rewardedVideoCompleted ? AdsShowResult.State.Finished : AdsShowResult.State.Skipped;

            DestroyRewardedVideo();

            if (rewardedVideoDelegate != null)
            {
                rewardedVideoDelegate(new AdsShowResult(NetworkId, Id, state));
                // Cleared so each Show gets at most one result.
                rewardedVideoDelegate = null;
            }
        }
    }
}
