/*
 * Resolves follower booster settings once, from a Resources asset passed through
 * RemoteConfigService.GetJsonObject, and keeps them in a static cache. Rate lookups scan that
 * cached list by booster id.
 */
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.FollowerBoosters {
    public class ConfigService : MonoBehaviour {
        private const string BOOSTER_CONFIGS_ASSET_PATH = "FollowerBoosters";

        private static FollowerBoosterConfigs boosterConfigs;

        public static FollowerBoosterConfigs BoosterConfigs {
            get {
                // Loading runs on first access, and runs again later only while the cache is still
                // null.
                if (boosterConfigs == null) {
                    FollowerBoosterConfigsAsset asset = Resources.Load<FollowerBoosterConfigsAsset>(BOOSTER_CONFIGS_ASSET_PATH);
                    boosterConfigs = RemoteConfigService.GetJsonObject(asset.name, asset.config, null);
                }

                return boosterConfigs;
            }
        }

        public static float GetFollowersGrowthRate(FollowerBoosterId id) {
            foreach (FollowerBoosterConfig config in BoosterConfigs.boosters) {
                if (config.id == id) {
                    return config.followersGrowthRate;
                }
            }

            // An id with no entry yields 1, not 0.
            return 1;
        }
    }
}
