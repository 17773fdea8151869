/*
 * Wraps one Audience Network rewarded video. Cache creates and loads the ad, and the SDK callbacks
 * set availability and record whether the video played through. Show plays the ad, and the caller
 * later gets Finished or Skipped. A load failure or the end of a showing disposes the ad, so the
 * next Cache call starts a fresh load.
 */
using AudienceNetwork;
using UnityEngine;
using System;


namespace RalmeNex.AdsMediation
{
    public class FacebookRewardedVideoAdUnit
    {
        public const string NetworkId = "FacebookAds";

        private FacebookRewardedVideoAdUnit()
        {

        }

        public FacebookRewardedVideoAdUnit(string id)
        {
            Id = id;
            IsAvailable = false;
        }

        public string Id { get; private set; }
        public bool IsAvailable { get; private set; }

        private RewardedVideoAd rewardedVideo;
        private GameObject handlerGameObject;
        private Action<AdsShowResult> completedDelegate;
        private bool rewardedVideoCompleted;

        public void Cache()
        {
            // Does nothing while an ad object exists, so repeated calls never start a second load.
            if (rewardedVideo == null)
            {
                rewardedVideo = new RewardedVideoAd(Id);
                handlerGameObject = new GameObject("FBAdsHandler");
                rewardedVideo.Register(handlerGameObject);
                rewardedVideo.RewardedVideoAdDidLoad = () => { IsAvailable = true; };
                rewardedVideo.RewardedVideoAdDidFailWithError = error =>
                {
                    DestroyRewardedVideo();
                };
                rewardedVideo.RewardedVideoAdComplete = () => { rewardedVideoCompleted = true; };
                rewardedVideo.RewardedVideoAdDidSucceed = OnRewardedVideoCompleted;
                // Both the success and the close callbacks end a showing. OnRewardedVideoCompleted
                // clears completedDelegate after invoking it, so whichever of the two comes second
                // reports nothing.
                rewardedVideo.RewardedVideoAdDidClose = OnRewardedVideoCompleted;
                rewardedVideo.LoadAd();
            }
        }

        public void Show(Action<AdsShowResult> callback)
        {
            // If no load has succeeded yet, the callback gets Failed right away and no ad is
            // shown.
            if (IsAvailable)
            {
                completedDelegate = callback;
                rewardedVideo.Show();
            }
            else
            {
                if (callback != null)
                    callback(new AdsShowResult(NetworkId, Id, AdsShowResult.State.Failed));
            }
        }

        private void OnRewardedVideoCompleted()
        {
            // The flag is read before DestroyRewardedVideo resets it. Complete followed by Close
            // gives Finished, and Close without Complete gives Skipped.
            AdsShowResult.State finishState = rewardedVideoCompleted ? AdsShowResult.State.Finished : AdsShowResult.State.Skipped;
            DestroyRewardedVideo();

            if (completedDelegate != null)
            {
                completedDelegate(new AdsShowResult(NetworkId, Id, finishState));
                completedDelegate = null;
            }
        }

        private void DestroyRewardedVideo()
        {
            if (rewardedVideo != null)
            {
                rewardedVideo.Dispose();
                rewardedVideo = null;
                GameObject.Destroy(handlerGameObject);
            }
            IsAvailable = false;
            rewardedVideoCompleted = false;
        }

    }
}
