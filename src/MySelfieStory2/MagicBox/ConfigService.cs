/*
 * Gives lazy, cached access to magic box settings. Each setting comes from a Resources asset whose
 * name and config text go through RemoteConfigService on first access. The parsed object is then
 * reused. The public members read fields of the magic boxes config: the two open price weights,
 * the per-box award lists, the unlock price and the daily period. AwardsConfigs keeps its own
 * cache, separate from the one in AwardScenarioService.
 */
namespace RalmeNex.MySelfieStory2.MagicBox
{
    using System.Collections.Generic;
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.RemoteConfig;
    using UnityEngine;
    
    public class ConfigService
    {
        private const string AWARD_CONFIGS_ASSET_PATH = "MagicBoxAwards";
        
        private const string MAGIC_BOXES_CONFIG_ASSET_PATH = "MagicBoxes";

        private static MagicBoxAwardConfigs awardsConfigs;

        private static MagicBoxesConfig magicBoxesConfig;

        private static MagicBoxAwardConfigs AwardsConfigs
        {
            get
            {
                if (awardsConfigs == null)
                {
                    var asset = Resources.Load<MagicBoxAwardConfigsAsset>(AWARD_CONFIGS_ASSET_PATH);
                    awardsConfigs = RemoteConfigService.GetJsonObject<MagicBoxAwardConfigs>(asset.name, asset.config);
                }

                return awardsConfigs;
            }
        }

        /// <summary>
        /// Loaded on the first read of any public member below and kept for the rest of the run.
        /// </summary>
        private static MagicBoxesConfig MagicBoxesConfig
        {
            get
            {
                if (magicBoxesConfig == null)
                {
                    var asset = Resources.Load<MagicBoxesConfigAsset>(MAGIC_BOXES_CONFIG_ASSET_PATH);
                    magicBoxesConfig = RemoteConfigService.GetJsonObject<MagicBoxesConfig>(asset.name, asset.config);
                }

                return magicBoxesConfig;
            }
        }

        public static int DefaultBoxOpenPriceWeight
        {
            get
            {
                return MagicBoxesConfig.defaultBoxOpenPriceWeight;
            }
        }

        public static int DailyBoxOpenPriceWeight
        {
            get
            {
                return MagicBoxesConfig.dailyBoxOpenPriceWeight;
            }
        }

        public static List<MagicBoxesConfig.MagicBoxAwardItem> GetAwardsForDefaultBox()
        {
            // Returns the cached list itself, so a caller that modifies it changes what every
            // later call sees.
            return MagicBoxesConfig.defaultMagicBoxAwards;
        }

        public static List<MagicBoxesConfig.MagicBoxAwardItem> GetAwardsForDailyBox()
        {
            return MagicBoxesConfig.dailyMagicBoxAwards;
        }

        public static WalletMoney GetUnlockPrice()
        {
            return MagicBoxesConfig.unlockMagicBoxPrice;
        }

        public static int GetDailyPeriod()
        {
            // A count of minutes. DailyMagicBoxViewModel adds it to the last reset time to find
            // when the free open returns.
            return MagicBoxesConfig.dailyPeriodMinutes;
        }
    }
}
