/*
 * Routes the IAdsProvider calls to UnityAdUnit objects built from the config, one per placement. A
 * registered placement id selects its own unit, and any other id falls back to the default
 * placement. With no default, an unknown id yields null, so state queries return false and Show
 * reports Failed with an empty network id. Interstitial and rewarded video placements use the same
 * unit type but keep separate dictionaries and defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.AdsMediation
{
    public class UnityAdsProvider : IAdsProvider
    {
        private UnityAdUnit defaultInterstitialAdUnit;
        private UnityAdUnit defaultRewardedVideoAdUnit;

        private Dictionary<string, UnityAdUnit> interstitialAdUnits = new Dictionary<string, UnityAdUnit>();
        private Dictionary<string, UnityAdUnit> rewardedVideoAdUnits = new Dictionary<string, UnityAdUnit>();

        #region Lookup with Unknown Placement Id (if doesn't exist we used the default AdUnit)

        /// <summary>
        /// A null placementId makes ContainsKey throw ArgumentNullException. Otherwise the result
        /// is the registered unit or the default, which may be null.
        /// </summary>
        private UnityAdUnit GetInterstitialUnit(string placementId)
        {
            return interstitialAdUnits.ContainsKey(placementId)
                ? interstitialAdUnits[placementId]
                : defaultInterstitialAdUnit;
        }

        private UnityAdUnit GetRewardedVideoUnit(string placementId)
        {
            return rewardedVideoAdUnits.ContainsKey(placementId)
                ? rewardedVideoAdUnits[placementId]
                : defaultRewardedVideoAdUnit;
        }

        #endregion

        private UnityAdsProvider()
        {

        }


        /// <summary>
        /// Each unit is built from the placement's providerId. Default placements are kept outside
        /// the dictionaries, and the last default in the list wins. A repeated non-default
        /// placementId makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public UnityAdsProvider(AdsProviderConfig config)
        {
            foreach (AdsProviderConfig.AdsProviderPlacementConfig placement in config.interstitialPlacements)
            {
                var unit = new UnityAdUnit(placement.providerId);
                if (placement.isDefault)
                {
                    defaultInterstitialAdUnit = unit;
                    continue;
                }

                interstitialAdUnits.Add(placement.placementId, unit);
            }

            foreach (AdsProviderConfig.AdsProviderPlacementConfig placement in config.rewardedVideoPlacements)
            {
                var unit = new UnityAdUnit(placement.providerId);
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
            UnityAdUnit unit = GetInterstitialUnit(placementId);
            return unit != null && unit.IsAvailable;
        }


        public bool GetRewardedVideoAvailableState(string placementId)
        {
            UnityAdUnit unit = GetRewardedVideoUnit(placementId);
            return unit != null && unit.IsAvailable;
        }


        public void CacheInterstitial(string placementId)
        {
        }

        public void CacheRewardedVideo(string placementId)
        {
        }

        /// <summary>
        /// When a unit is found, it answers the callback itself. The Failed result below, with an
        /// empty network id, is sent only when no unit resolves.
        /// </summary>
        public void ShowInterstitial(string placementId, Action<AdsShowResult> callback)
        {
            UnityAdUnit unit = GetInterstitialUnit(placementId);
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
            UnityAdUnit unit = GetRewardedVideoUnit(placementId);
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
