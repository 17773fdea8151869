/*
 * Drives trend availability from the unlock scenario. UpdateTrends reports each trend whose
 * comments threshold is met to DataService. TryGetAvailableTrend picks a random configured trend
 * that was never activated or is past its duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeNex.RealTime;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    public class ScenarioService {
        private const string SCENARIO_ASSET_PATH = "HashtagTrendsScenario";

        private static HashtagTrendsScenario scenarioConfig;

        private static HashtagTrendsScenario ScenarioConfig {
            get {
                if (scenarioConfig == null) {
                    HashtagTrendsScenarioAsset asset = Resources.Load<HashtagTrendsScenarioAsset>(SCENARIO_ASSET_PATH);
                    scenarioConfig = RemoteConfigService.GetJsonObject(asset.name, asset.scenarioConfig, null);
                }

                return scenarioConfig;
            }
        }

        public static void UpdateTrends(int commentsCount) {
            // Each call passes every qualifying trend again, including ones already reported on
            // earlier calls.
            foreach (HashtagTrendsScenario.ScenarioItem item in ScenarioConfig.trends) {
                if (item.commentsCountToUnlock <= commentsCount) {
                    DataService.AddTrend(item.trendId);
                }
            }
        }

        public static bool TryGetAvailableTrend(out int trendId) {
            List<int> configuredTrendIds = new List<int>();
            foreach (HashtagTrendsScenario.ScenarioItem item in ScenarioConfig.trends) {
                configuredTrendIds.Add(item.Id);
            }

            // Sorting by fresh GUIDs shuffles the ids, so which free trend is chosen varies
            // between calls.
            configuredTrendIds = configuredTrendIds.OrderBy(a => Guid.NewGuid()).ToList();
            while (configuredTrendIds.Count > 0) {
                int id = configuredTrendIds[0];
                long lastActivationTime = DataService.GetTrendLastActivationTime(id);
                // A stored activation time of 0 is treated as never activated, so the trend is
                // free at once.
                if (lastActivationTime == 0) {
                    trendId = id;
                    return true;
                }

                int durationMinutes = ConfigService.GetDurationMinutes(id);
                // Example: durationMinutes 30 adds 30 × 600,000,000 = 18,000,000,000 ticks to the
                // activation time. An unknown id has duration 0, so its trend expires right after
                // activation.
                long expirationTime = TimeSpan.TicksPerMinute * durationMinutes + lastActivationTime;
                if (RealDateTime.UtcNow.Ticks > expirationTime) {
                    trendId = id;
                    return true;
                }

                configuredTrendIds.RemoveAt(0);
            }

            trendId = -1;
            return false;
        }
    }
}
