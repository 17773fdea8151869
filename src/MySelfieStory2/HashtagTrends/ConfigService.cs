/*
 * Answers per-trend questions by scanning two lazily cached configs: trend settings (hashtags,
 * views growth, duration) and the unlock scenario. Each is read from a Resources asset and passed
 * through RemoteConfigService.GetJsonObject. Most lookups walk their list in order and use the
 * first entry whose trend id matches, returning 0 or an empty list when none does. The scenario is
 * loaded from the same asset path that HashtagTrends.ScenarioService uses, but into a separate
 * static cache.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    public class ConfigService {
        private const string TREND_CONFIGS_ASSET_PATH = "HashtagTrendConfigs";
        private const string TRENDS_SCENARIO_ASSET_PATH = "HashtagTrendsScenario";

        private static HashtagTrendsConfig hashtagTrendConfigs;
        private static HashtagTrendsScenario trendsScenario;

        private static HashtagTrendsConfig HashtagTrendConfigs {
            get {
                if (hashtagTrendConfigs == null) {
                    HashtagTrendsConfigAsset asset = Resources.Load<HashtagTrendsConfigAsset>(TREND_CONFIGS_ASSET_PATH);
                    hashtagTrendConfigs = RemoteConfigService.GetJsonObject(asset.name, asset.config, null);
                }

                return hashtagTrendConfigs;
            }
        }

        /// <summary>
        /// Unlike the trend settings, this cache is public, so callers can read the whole unlock
        /// scenario.
        /// </summary>
        public static HashtagTrendsScenario TrendsScenario {
            get {
                if (trendsScenario == null) {
                    HashtagTrendsScenarioAsset asset = Resources.Load<HashtagTrendsScenarioAsset>(TRENDS_SCENARIO_ASSET_PATH);
                    trendsScenario = RemoteConfigService.GetJsonObject(asset.name, asset.scenarioConfig, null);
                }

                return trendsScenario;
            }
        }

        public static string GetTrendTitle(int id) {
            // Not localized: id 7 gives "Trend 7".
            return string.Format("Trend {0}", id.ToString());
        }

        public static float GetCommentsCountToUnlock(int id) {
            foreach (HashtagTrendsScenario.ScenarioItem item in TrendsScenario.trends) {
                if (item.Id == id) {
                    // The integer threshold is widened to float for the caller.
                    return item.commentsCountToUnlock;
                }
            }

            return 0;
        }

        public static float GetViewsGrowthRate(int id) {
            foreach (HashtagTrendsConfig.TrendConfig config in HashtagTrendConfigs.trends) {
                if (config.trendId == id) {
                    return config.viewsGrowthRate;
                }
            }

            return 0f;
        }

        public static int GetDurationMinutes(int id) {
            foreach (HashtagTrendsConfig.TrendConfig config in HashtagTrendConfigs.trends) {
                if (config.trendId == id) {
                    return config.durationMinutes;
                }
            }

            return 0;
        }

        public static List<HashtagId> GetNecessaryHashtags(int id) {
            foreach (HashtagTrendsConfig.TrendConfig config in HashtagTrendConfigs.trends) {
                if (config.trendId == id) {
                    return config.necessaryHashtags;
                }
            }

            return new List<HashtagId>();
        }

        /// <summary>
        /// Needs any one of the trend's hashtags, not all: with required {A, B}, the list {B}
        /// matches. A trend with an empty hashtag list or an unknown id never matches.
        /// </summary>
        public static bool IsTrendMatched(int trendId, List<HashtagId> hashtags) {
            // Unlike the other lookups, this loop does not stop at the first entry with the id, so
            // every matching entry is checked.
            foreach (HashtagTrendsConfig.TrendConfig config in HashtagTrendConfigs.trends) {
                if (config.trendId == trendId) {
                    foreach (HashtagId necessaryHashtag in config.necessaryHashtags) {
                        if (hashtags.Contains(necessaryHashtag)) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
