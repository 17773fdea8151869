/*
 * Assembles level configuration from resources. Base and balance parts go through
 * RemoteConfigService under the asset name plus a postfix, and the level's rating awards are
 * attached. Each result is cached by level id in a static dictionary, and the award table is
 * likewise loaded once on first access. GetBallTypesInLevels builds on GetConfig to gather the
 * distinct ball types a set of levels can involve.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RalmeNex.AssetBundles;
using RalmeNex.RemoteConfig;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Levels
{
    public class ConfigService
    {
        private const string LEVEL_CONFIGS_ASSET_PATH = "Levels";
        private const string LEVEL_AWARDS_CONFIG_ASSET_PATH = "LevelAwardConfigs";

        private static LevelAwardConfigs levelAwards;
        private static LevelAwardConfigs LevelAwards
        {
            get
            {
                if (levelAwards == null)
                {
                    var asset = Resources.Load<LevelAwardConfigsAsset>(LEVEL_AWARDS_CONFIG_ASSET_PATH);
                    levelAwards = RemoteConfigService.GetJsonObject(asset.name, asset.config);
                }
                return levelAwards;
            }
        }

        /// <summary>
        /// Returns the cached config when present; otherwise loads Levels/&lt;levelId&gt;, builds
        /// the config and caches it. A missing asset returns null without caching, so a later call
        /// tries to load it again.
        /// </summary>
        public static LevelConfig GetConfig(string levelId)
        {
            if (levelsConfigs.ContainsKey(levelId))
            {
                return levelsConfigs[levelId];
            }

            var configAsset = Resources.Load<LevelConfigAsset>(System.IO.Path.Combine(LEVEL_CONFIGS_ASSET_PATH, levelId));
            if (configAsset != null)
            {
                // Remote keys are the asset name plus a postfix: an asset named L1 is looked up as
                // L1_base and L1_balance.
                var baseConfig = RemoteConfigService.GetJsonObject(string.Format("{0}_{1}", configAsset.name, LevelConfigAsset.BASE_POSTFIX), configAsset.baseConfig);
                var balanceConfig = RemoteConfigService.GetJsonObject(string.Format("{0}_{1}", configAsset.name, LevelConfigAsset.BALANCE_POSTFIX), configAsset.balanceConfig);
                var awards = LevelAwards.GetAwardsForLevel(levelId);
                // The config's LevelId comes from the asset name, while the cache key is the
                // levelId argument.
                var config = new LevelConfig(configAsset.LevelId, baseConfig, balanceConfig, awards);
                levelsConfigs.Add(levelId, config);
                return config;
            }

            return null;
        }

        /// <summary>
        /// Collects each ball type once, in first-seen order: the default ball, combo reward balls,
        /// special balls, then boosters unless excludeBoosters is set. Duplicates are filtered with
        /// a linear Contains on the list.
        /// </summary>
        public static List<BallType> GetBallTypesInLevels(List<string> levelIds, bool excludeBoosters = false)
        {
            var resultBallTypes = new List<BallType>();
            foreach (var levelId in levelIds)
            {
                var config = GetConfig(levelId);

                if (!resultBallTypes.Contains(config.DefaultBallType))
                {
                    resultBallTypes.Add(config.DefaultBallType);
                }

                foreach (var comboReward in config.ComboRewards)
                {
                    if (!resultBallTypes.Contains(comboReward.ballType))
                    {
                        resultBallTypes.Add(comboReward.ballType);
                    }
                }

                foreach (var specialBall in config.SpecialBalls)
                {
                    if (!resultBallTypes.Contains(specialBall.ballType))
                    {
                        resultBallTypes.Add(specialBall.ballType);
                    }
                }

                if (!excludeBoosters)
                {
                    foreach (var booster in config.AvailableBoosters)
                    {
                        if (!resultBallTypes.Contains(booster))
                        {
                            resultBallTypes.Add(booster);
                        }
                    }
                }
            }

            return resultBallTypes;
        }
        
        /// <summary>
        /// Cache of assembled configs, keyed by the level id passed to GetConfig.
        /// </summary>
        static Dictionary<string, LevelConfig> levelsConfigs = new Dictionary<string, LevelConfig>();
    }
}
