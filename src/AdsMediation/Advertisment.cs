/*
 * Picks an ad network for each request from a fixed list of two providers, Unity first and
 * Facebook second. The list is built on first use, and each is given one default placement entry
 * per ad kind. Caching fans out to both providers. Showing, and the rewarded-video availability
 * check, walk the list in the same order and stop at the first provider that reports an ad. When
 * neither has one, a non-null callback gets a Failed result with an empty network id.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.AdsMediation
{
    /// <summary>
    /// Mediates the ad networks: caching goes to every network, a show goes to the first network
    /// that has an ad ready for the placement. A show always calls back, with Failed and an empty
    /// network id when no network has an ad.
    /// </summary>
    public static class Advertisment
    {
        /// <summary>
        /// The placement id of the single entry in each list, marked as the default.
        /// </summary>
        private const string DefaultPlacement = "Default";

        /// <summary>
        /// Stays null until Providers is first read.
        /// </summary>
        private static List<IAdsProvider> providers;

        /// <summary>
        /// Networks in the order they are asked for an ad. Every placement ("Default",
        /// "BlueMagicBox", "PinkMagicBox", "Story") is served by each network's default units.
        /// </summary>
        private static List<IAdsProvider> Providers
        {
            get
            {
                if (providers == null)
                {
                    // List order is ask order. For example, if both providers have an interstitial
                    // ready, Unity shows it.
                    providers = new List<IAdsProvider>
                    {
                        new UnityAdsProvider(CreateConfig("video", "rewardedVideo")),
                        new FacebookAdsProvider(CreateConfig("interstitial_default", "rewarded_video_default"))
                    };
                }
                return providers;
            }
        }

        public static void CacheInterstitial(string placementId)
        {
            foreach (var provider in Providers)
            {
                provider.CacheInterstitial(placementId);
            }
        }

        public static void ShowAds(string placementId, Action<AdsShowResult> callback)
        {
            foreach (var provider in Providers)
            {
                // The first provider reporting a ready interstitial shows it, and the return keeps
                // any other provider from showing for the same call.
                if (provider.GetInterstitialState(placementId))
                {
                    provider.ShowInterstitial(placementId, callback);
                    return;
                }
            }
            NothingShown(placementId, callback);
        }

        public static void CacheRewardedVideo(string placementId)
        {
            foreach (var provider in Providers)
            {
                provider.CacheRewardedVideo(placementId);
            }
        }

        public static bool GetRewardedVideoAvailableState(string placementId)
        {
            foreach (var provider in Providers)
            {
                // Uses the same order and test as ShowRewardedVideo, so true here means that call
                // would find a provider.
                if (provider.GetRewardedVideoAvailableState(placementId))
                {
                    return true;
                }
            }
            return false;
        }

        public static void ShowRewardedVideo(string placementId, Action<AdsShowResult> callback)
        {
            foreach (var provider in Providers)
            {
                if (provider.GetRewardedVideoAvailableState(placementId))
                {
                    provider.ShowRewardedVideo(placementId, callback);
                    return;
                }
            }
            NothingShown(placementId, callback);
        }

        private static void NothingShown(string placementId, Action<AdsShowResult> callback)
        {
            // A null callback means a failed show reports nothing.
            if (callback != null)
            {
                callback(new AdsShowResult(string.Empty, placementId, AdsShowResult.State.Failed));
            }
        }

        private static AdsProviderConfig CreateConfig(string interstitialUnitId, string rewardedVideoUnitId)
        {
            // For example, the Unity provider gets interstitial unit "video" and rewarded unit
            // "rewardedVideo", both under "Default".
            var config = new AdsProviderConfig();
            config.interstitialPlacements.Add(new AdsProviderConfig.AdsProviderPlacementConfig
            {
                placementId = DefaultPlacement,
                providerId = interstitialUnitId,
                isDefault = true
            });
            config.rewardedVideoPlacements.Add(new AdsProviderConfig.AdsProviderPlacementConfig
            {
                placementId = DefaultPlacement,
                providerId = rewardedVideoUnitId,
                isDefault = true
            });
            return config;
        }
    }
}
