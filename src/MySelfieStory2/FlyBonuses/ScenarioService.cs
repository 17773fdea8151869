/*
 * Serves fly-bonus scenario values from a config built on first use: the FlyBonusesScenario
 * resource is loaded and handed, with its name, to RemoteConfigService.GetJsonObject. The result
 * is cached in a static field for later calls.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.RemoteConfig;
using RalmeNex.Utils;

namespace RalmeNex.MySelfieStory2.FlyBonuses
{
	public class ScenarioService
	{
		private const string BONUSES_SCENARIO_ASSET_PATH = "FlyBonusesScenario";

		private static FlyBonusesScenario scenarioConfig;
		private static FlyBonusesScenario ScenarioConfig
		{
			get
			{
				if (scenarioConfig == null)
				{
					var asset = Resources.Load<FlyBonusesScenarioAsset>(BONUSES_SCENARIO_ASSET_PATH);
					scenarioConfig = RemoteConfigService.GetJsonObject(asset.name, asset.scenario);
				}

				return scenarioConfig;
			}
		}

        /// <summary>
        /// Keeps the bonuses whose selfieCountToUnlock is at or below the count and picks one by
        /// weight. Example: thresholds 0 and 5 with count 3 leave only the first. Returns 0 when
        /// none qualify.
        /// </summary>
        public static int GetAwardId(int selfieCount)
        {
            List<FlyBonusesScenario.ScenarioItem> scenarioItems = new List<FlyBonusesScenario.ScenarioItem>();
            foreach (var item in ScenarioConfig.bonuses)
            {
                if (item.selfieCountToUnlock <= selfieCount)
                {
                    scenarioItems.Add(item);
                }
            }

            if (scenarioItems.Count > 0)
            {
                return RandomWeight.Random(scenarioItems).awardId;
            }

            return 0;
        }

        public static int GetSpawnIntervalSeconds()
        {
            return ScenarioConfig.spawnIntervalSeconds;
        }
	}
}
