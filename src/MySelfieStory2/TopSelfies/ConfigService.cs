/*
 * Looks up top-selfie settings by selfie id or by top id. On first access the settings are loaded
 * from a Resources asset and passed through RemoteConfigService.GetJsonObject with the asset's
 * name and its serialized config. The result is cached in a static field and shared by all
 * lookups. Each lookup scans topSelfies in order and returns the first match. When nothing matches
 * it returns 0, 0f or an empty string.
 */
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.TopSelfies
{
    public class ConfigService
    {
        #region static variables

        private const string TOP_CONFIGS_ASSET_PATH = "TopSelfieConfigs";

        #endregion

        #region private variables

        private static TopSelfieConfigs topConfigs = null;

        #endregion

        #region properties

        private static TopSelfieConfigs TopConfigs
        {
            get
            {
                // Only a non-null result is kept, so a null from GetJsonObject causes another load
                // on the next access.
                if (topConfigs == null)
                {
                    TopSelfieConfigsAsset asset = Resources.Load<TopSelfieConfigsAsset>(TOP_CONFIGS_ASSET_PATH);
                    topConfigs = RemoteConfigService.GetJsonObject(asset.name, asset.config);
                }
                return topConfigs;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// With several entries for one selfie, only the earliest one's id is returned. The 0
        /// fallback cannot be told apart from a top whose id is 0.
        /// </summary>
        public static int GetTopForSelfie(string selfieId)
        {
            foreach (TopSelfieConfig top in TopConfigs.topSelfies)
            {
                if (top.selfieId == selfieId)
                {
                    return top.id;
                }
            }
            return 0;
        }

        public static string GetSelfieId(int id)
        {
            foreach (TopSelfieConfig top in TopConfigs.topSelfies)
            {
                if (top.id == id)
                {
                    return top.selfieId;
                }
            }
            return string.Empty;
        }

        public static float GetViewsGrowth(int id)
        {
            foreach (TopSelfieConfig top in TopConfigs.topSelfies)
            {
                if (top.id == id)
                {
                    return top.viewsGrowth;
                }
            }
            return 0f;
        }

        public static int GetDurationMinutes(int id)
        {
            foreach (TopSelfieConfig top in TopConfigs.topSelfies)
            {
                if (top.id == id)
                {
                    return top.durationMinutes;
                }
            }
            return 0;
        }

        #endregion
    }
}
