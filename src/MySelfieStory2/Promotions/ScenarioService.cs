/*
 * Exposes the promotion scenario, which is loaded lazily from a bundled resource through the
 * remote config service and cached in a static field. It returns fresh id lists and the configured
 * limits. It also combines the saved activation records with each promotion's configured duration
 * to find when the last promotion ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Localization;
using RalmeNex.RemoteConfig;

namespace RalmeNex.MySelfieStory2.Promotions
{
    public class ScenarioService
    {
		private const string PROMOTION_SCENARIO_ASSET_PATH = "PromotionsScenario";

		static PromotionScenario scenarioConfig;
		/// <summary>
		/// Same lazy pattern as in ConfigService: the first access loads and caches the scenario,
		/// and later calls reuse it.
		/// </summary>
		private static PromotionScenario ScenarioConfig
		{
			get
			{
				if (scenarioConfig == null)
				{
					var configAsset = Resources.Load<PromotionScenarioAsset>(PROMOTION_SCENARIO_ASSET_PATH);
					scenarioConfig = RemoteConfigService.GetJsonObject<PromotionScenario>
						(configAsset.name, configAsset.scenarioConfig);
				}

				return scenarioConfig;
			}
		}

        public static int UnlockSelfieAttentionMinutes
        {
            get
            {
                return ScenarioConfig.unlockSelfieAttentionMinutes;
            }
        }

        /// <summary>
        /// Each call returns a new list in scenario order, so callers such as the store can insert
        /// into it without changing the config.
        /// </summary>
        public static List<int> GetPromotionIds()
        {
            var result = new List<int>();
            foreach (var item in ScenarioConfig.promotions)
            {
                result.Add(item.promotionId);
            }
            return result;
        }

        public static List<int> GetPremiumPromotionIds()
        {
            var result = new List<int>();
            foreach (var item in ScenarioConfig.premiumPromotions)
            {
                result.Add(item.promotionId);
            }
            return result;
        }

        /// <summary>
        /// Every record counts, expired ones included, so the result may lie in the past. Example:
        /// activation T with a 30-minute promotion gives T + 18,000,000,000 ticks. With no records
        /// it returns 0.
        /// </summary>
        public static long GetLastActivePromotionTime()
        {
            long result = 0;
            var datas = DataService.GetPromotions();
            foreach (var data in datas)
            {
                var duration = 600000000L * ConfigService.GetDurationMinutes(data.id);
                result = Math.Max(result, data.activationTime + duration);
            }
            return result;
        }

        /// <summary>
        /// The store uses this as the most regular promotions it lists.
        /// </summary>
        public static int GetAvailablePromotionsCount()
        {
            return ScenarioConfig.activePromotionsCount;
        }
    }
}
