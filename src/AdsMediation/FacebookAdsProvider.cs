/*
 * Routes the IAdsProvider calls for interstitial and rewarded video ads to Audience Network ad
 * units, with one unit per configured placement. The constructor builds all units from the config
 * once. After that, each call resolves a placement id to its unit, or falls back to the placement
 * marked as default when the id is not registered. If the lookup yields null because no default
 * was configured, state queries return false, caching does nothing and showing reports Failed at
 * once.
 */
using System;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;

namespace RalmeNex.AdsMediation
{
    public class FacebookAdsProvider : IAdsProvider
    {
        /// <summary>
        /// These units serve any placement id missing from the dictionaries below. They are null
        /// when the config marks no placement as default.
        /// </summary>
        private FacebookInterstitialAdUnit defaultInterstitialAdUnit;
        private FacebookRewardedVideoAdUnit defaultRewardedVideoAdUnit;

        private Dictionary<string, FacebookInterstitialAdUnit> interstitialAdUnits = new Dictionary<string, FacebookInterstitialAdUnit>();
        private Dictionary<string, FacebookRewardedVideoAdUnit> rewardedVideoAdUnits = new Dictionary<string, FacebookRewardedVideoAdUnit>();

        #region Lookup with Unknown Placement Id (if doesn't exist we used the default AdUnit)

        /// <summary>
        /// A null placementId makes Dictionary.ContainsKey throw ArgumentNullException, and every
        /// interstitial method goes through this lookup.
        /// </summary>
        private FacebookInterstitialAdUnit GetInterstitialUnit(string placementId)
        {
            return interstitialAdUnits.ContainsKey(placementId)
                ? interstitialAdUnits[placementId]
                : defaultInterstitialAdUnit;
        }

        private FacebookRewardedVideoAdUnit GetRewardedVideoUnit(string placementId)
        {
            return rewardedVideoAdUnits.ContainsKey(placementId)
                ? rewardedVideoAdUnits[placementId]
                : defaultRewardedVideoAdUnit;
        }

        #endregion

        /// <summary>
        /// Blocks construction without a config from outside the class.
        /// </summary>
        private FacebookAdsProvider()
        {

        }


        public FacebookAdsProvider(AdsProviderConfig config)
        {
            // A default placement is kept only in the default field, never in the dictionary, and
            // with several defaults the last one wins. A repeated non-default placementId makes
            // Dictionary.Add throw ArgumentException, which aborts construction.
            foreach (AdsProviderConfig.AdsProviderPlacementConfig placement in config.interstitialPlacements)
            {
                var unit = new FacebookInterstitialAdUnit(placement.providerId);
                if (placement.isDefault)
                {
                    defaultInterstitialAdUnit = unit;
                    continue;
                }

                interstitialAdUnits.Add(placement.placementId, unit);
            }

            foreach (AdsProviderConfig.AdsProviderPlacementConfig placement in config.rewardedVideoPlacements)
            {
                var unit = new FacebookRewardedVideoAdUnit(placement.providerId);
                if (placement.isDefault)
                {
                    defaultRewardedVideoAdUnit = unit;
                    continue;
                }

                rewardedVideoAdUnits.Add(placement.placementId, unit);
            }

        }
        public bool GetInterstitialState(string placementId)
        {
            FacebookInterstitialAdUnit unit = GetInterstitialUnit(placementId);
            return unit != null && unit.IsAvailable;
        }


        public bool GetRewardedVideoAvailableState(string placementId)
        {
            FacebookRewardedVideoAdUnit unit = GetRewardedVideoUnit(placementId);
            return unit != null && unit.IsAvailable;
        }


        public void CacheInterstitial(string placementId)
        {
            FacebookInterstitialAdUnit unit = GetInterstitialUnit(placementId);
            if (unit != null)
                unit.Cache();
        }

        public void CacheRewardedVideo(string placementId)
        {
            FacebookRewardedVideoAdUnit unit = GetRewardedVideoUnit(placementId);
            if (unit != null)
                unit.Cache();
        }

        /// <summary>
        /// The empty network id in the Failed result below means that no unit was found. A unit's
        /// own Failed result carries its network id instead.
        /// </summary>
        public void ShowInterstitial(string placementId, Action<AdsShowResult> callback)
        {
            FacebookInterstitialAdUnit unit = GetInterstitialUnit(placementId);
            if (unit != null)
            {
                unit.Show(callback);
                return;
            }

            if (callback != null)
                callback(new AdsShowResult(string.Empty, placementId, AdsShowResult.State.Failed));
        }

        public void ShowRewardedVideo(string placementId, Action<AdsShowResult> callback)
        {
            FacebookRewardedVideoAdUnit unit = GetRewardedVideoUnit(placementId);
            if (unit != null)
            {
                unit.Show(callback);
                return;
            }

            if (callback != null)
                callback(new AdsShowResult(string.Empty, placementId, AdsShowResult.State.Failed));
        }
    }

}
