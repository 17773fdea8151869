using AudienceNetwork;
using UnityEngine;
using System;

namespace RalmeNex.AdsMediation
{
    /// <summary>
    /// Wraps one Audience Network interstitial. IsAvailable turns true only after a load succeeds,
    /// and turns false again after a failure or a finished show.
    /// </summary>
    public class FacebookInterstitialAdUnit
    {
        public const string NetworkId = "FacebookAds";

        private FacebookInterstitialAdUnit()
        {

        }

        public FacebookInterstitialAdUnit(string id)
        {
            Id = id;
            IsAvailable = false;
        }

        public string Id { get; private set; }
        public bool IsAvailable { get; private set; }

        private InterstitialAd interstitial;
        private GameObject handlerGameObject;
        private Action<AdsShowResult> completedDelegate;

        /// <summary>
        /// Does nothing while an ad object already exists, so repeated calls never start a second
        /// load. Each fresh load gets a new handler GameObject, destroyed with the ad.
        /// </summary>
        public void Cache()
        {
            if (interstitial == null)
            {
                interstitial = new InterstitialAd(Id);
                handlerGameObject = new GameObject("FBAdsHandler");
                interstitial.Register(handlerGameObject);
                interstitial.InterstitialAdDidLoad = () =>
                {
                    Debug.Log("Facebook Ads Did Load " + Id);
                    IsAvailable = true;
                };
                // A failed load disposes the ad, so the next Cache call starts over from scratch.
                interstitial.InterstitialAdDidFailWithError = error =>
                {
                    Debug.Log("Facebook Ads Load Did Fail with error " + Id);
                    Debug.Log(error);
                    DestroyInterstitial();
                };
                // The impression, not the close, is reported as Finished. The shown ad is torn down
                // first, with or without a callback, so a Cache call (also from the callback) loads a
                // fresh one.
                interstitial.InterstitialAdWillLogImpression = () =>
                {
                    Action<AdsShowResult> callback = completedDelegate;
                    DestroyInterstitial();
                    if (callback != null)
                    {
                        callback(new AdsShowResult(NetworkId, Id, AdsShowResult.State.Finished));
                    }
                };

                interstitial.LoadAd();
            }
        }

        /// <summary>
        /// Show with no loaded ad answers Failed at once instead of waiting.
        /// </summary>
        public void Show(Action<AdsShowResult> callback)
        {
            if (IsAvailable)
            {
                completedDelegate = callback;
                interstitial.Show();
            }
            else
            {
                if (callback != null)
                    callback(new AdsShowResult(NetworkId, Id, AdsShowResult.State.Failed));
            }
        }

        /// <summary>
        /// Resets availability and drops the pending callback, so a stale callback is never invoked
        /// twice.
        /// </summary>
        private void DestroyInterstitial()
        {
            if (interstitial != null)
            {
                interstitial.Dispose();
                interstitial = null;
                GameObject.Destroy(handlerGameObject);
            }
            IsAvailable = false;
            completedDelegate = null;
        }
    }
}
