/*
 * Turns a selfie's follower growth rate into a performance score from 0 to 1, using per-selfie
 * weights and a tolerance read through RemoteConfigService from a Resources asset. The singleton's
 * constructor builds a lookup by selfie id and adds up the weights of selfies already unlocked in
 * DataService. It then subscribes to DataService, so each newly added selfie adds its weight to
 * the running total.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RalmeNex.RemoteConfig;

namespace RalmeNex.MySelfieStory2.Selfies
{
    public class PerformanceService
    {
        private const string SELFIE_PERFORMANCES_ASSET_PATH = "SelfiePerformancesConfigs";

        private static PerformanceService instance = null;
        private Dictionary<string, SelfiePerformanceConfig> performanceConfigs = new Dictionary<string, SelfiePerformanceConfig>();
        /// <summary>
        /// Multiplies the summed weight in TotalWeight; it is set once, in the constructor.
        /// </summary>
        private float tolerance = 0;
        /// <summary>
        /// Sum of the weights of unlocked selfies only; it grows when DataService adds a selfie.
        /// </summary>
        private float totalWeight = 0;

        private PerformanceService()
        {
            var configAsset = Resources.Load<SelfiePerformanceConfigsAsset>(SELFIE_PERFORMANCES_ASSET_PATH);
            var configs = RemoteConfigService.GetJsonObject<SelfiePerformanceConfigs>(configAsset.name, configAsset.config);
            tolerance = configs.tolerance;

            List<string> selfieIds = DataService.GetUnlockedSelfieIds();
            foreach (SelfiePerformanceConfig performanceConfig in configs.performances)
            {
                // Dictionary.Add throws on a repeated key, so each selfieId may appear only once
                // in the config.
                this.performanceConfigs.Add(performanceConfig.selfieId, performanceConfig);
                if (selfieIds.Contains(performanceConfig.selfieId))
                {
                    totalWeight += performanceConfig.weight;
                }
            }

            // The handler indexes performanceConfigs directly, so a new selfie with no config
            // entry throws KeyNotFoundException. Selfies added before this instance exists are
            // counted by the loop above instead.
            DataService.SubscribeForDataAdded((SelfieData selfieData) => {
                totalWeight += performanceConfigs[selfieData.id].weight;
            });
        }

        private static PerformanceService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PerformanceService();
                }

                return instance;
            }
        }

        public static float GetSelfiePerformance(string selfieId, float selfieFollowersPerSecond, float profileFollowersPerSecond)
        {
            return Instance.GetPerformanceForSelfie(selfieId, selfieFollowersPerSecond, profileFollowersPerSecond);
        }

        /// <summary>
        /// Summed weight scaled by tolerance; a tolerance below 1 shrinks the denominator and
        /// raises every selfie's cap.
        /// </summary>
        private float TotalWeight
        {
            get { return totalWeight * tolerance; }
        }

        /// <summary>
        /// Returns 0 for an unknown id or for a rate at or below minFollowersGrowth. For example,
        /// weight 2, summed weight 10 and tolerance 0.5 give TotalWeight 5, so a profile rate of
        /// 100 caps this selfie at 40. With minFollowersGrowth 5 and a selfie rate of 20, the score
        /// is (20 - 5) / (40 - 5), about 0.43. A cap at or below the minimum returns 1.
        /// </summary>
        private float GetPerformanceForSelfie(string selfieId, float selfieFollowersPerSecond, float profileFollowersPerSecond)
        {
            if (!performanceConfigs.ContainsKey(selfieId)) {
                return 0;
            }

            var performanceConfig = performanceConfigs[selfieId];

            float minFollowersGrowth = performanceConfig.minFollowersGrowth;
            if (selfieFollowersPerSecond <= minFollowersGrowth)
            {
                return 0;
            }
            else
            {
                float maxFollowersPerSecond = (performanceConfig.weight / TotalWeight) * profileFollowersPerSecond;
                float valueFollowersPerSecond = selfieFollowersPerSecond - minFollowersGrowth;
                float allFollowersPerSecond = maxFollowersPerSecond - minFollowersGrowth;
                return allFollowersPerSecond <= 0 ? 1f : Mathf.Clamp01(valueFollowersPerSecond / allFollowersPerSecond);
            }
        }
    }
}
