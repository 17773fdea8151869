/*
 * Lazily loads the offline state settings from a Resources asset through
 * RemoteConfigService.GetJsonObject and caches them statically. Their durationInMinutes value is
 * exposed as GetOnlineDurationMinutes.
 */
using RalmeNex.Localization;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.OfflineState {
    public class ConfigService {
        private const string CONFIGS_ASSET_PATH = "OfflineStateConfig";

        private static OfflineStateConfig config;

        private static OfflineStateConfig Config {
            get {
                if (config == null) {
                    OfflineStateConfigAsset asset = Resources.Load<OfflineStateConfigAsset>(CONFIGS_ASSET_PATH);
                    config = RemoteConfigService.GetJsonObject(asset.name, asset.config, null);
                }

                return config;
            }
        }

        /// <summary>
        /// Every call after the first returns the cached value without reloading.
        /// </summary>
        public static int GetOnlineDurationMinutes() {
            return Config.durationInMinutes;
        }
    }
}
