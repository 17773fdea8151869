/*
 * Picks a random magic box award for the default or daily box, favouring awards whose price weight
 * is close to that box's stored balance. Each public entry point reads the balance from
 * DataService and the box's award list from ConfigService, drops booster awards whose booster is
 * not in the caller's list, then weights and draws one. Award configs are loaded once into a
 * static cache, and an id lookup over all award kinds is built from them on first use.
 */
namespace RalmeNex.MySelfieStory2.MagicBox
{
    using System.Collections.Generic;
    using RalmeNex.MySelfieStory2.BallsGame;
    using RalmeNex.RemoteConfig;
    using RalmeNex.Utils;
    using UnityEngine;
    
    public class AwardScenarioService
    {
        private const string AWARD_CONFIGS_ASSET_PATH = "MagicBoxAwards";

        /// <summary>
        /// Null until AwardsConfigs is first read; after that the same parsed object is reused for
        /// the life of the process.
        /// </summary>
        private static MagicBoxAwardConfigs awardsConfigs;

        /// <summary>
        /// Maps award id to config across the booster, wallet and follower lists. Dictionary.Add
        /// throws if two awards in any of the three lists share an id.
        /// </summary>
        private static Dictionary<int, MagicBoxAwardConfig> awards;

        private static MagicBoxAwardConfigs AwardsConfigs
        {
            get
            {
                if (awardsConfigs == null)
                {
                    var asset = Resources.Load<MagicBoxAwardConfigsAsset>(AWARD_CONFIGS_ASSET_PATH);
                    // The bundled asset's name and config text are both handed to
                    // RemoteConfigService, which produces the typed object that is then cached.
                    awardsConfigs = RemoteConfigService.GetJsonObject<MagicBoxAwardConfigs>(asset.name, asset.config);
                }

                return awardsConfigs;
            }
        }

        private static Dictionary<int, MagicBoxAwardConfig> Awards
        {
            get
            {
                if (awards == null)
                {
                    awards = new Dictionary<int, MagicBoxAwardConfig>();
                    var configs = AwardsConfigs;
                    foreach (var boostAward in configs.boosterAwards)
                    {
                        awards.Add(boostAward.id, boostAward);
                    }

                    foreach (var walletAward in configs.walletAwards)
                    {
                        awards.Add(walletAward.id, walletAward);
                    }

                    foreach (var followerAward in configs.followerAwards)
                    {
                        awards.Add(followerAward.id, followerAward);
                    }
                }

                return awards;
            }
        }

        public static MagicBoxAward GetAwardForDefaultBox(List<BallType> availableBoosters)
        {
            var balance = DataService.DefaultBoxBalance;
            var awards = ConfigService.GetAwardsForDefaultBox();
            return GetAward(balance, GetAvailableAwards(awards, availableBoosters));
        }

        public static MagicBoxAward GetAwardForDailyBox(List<BallType> availableBoosters)
        {
            var balance = DataService.DailyBoxBalance;
            var awards = ConfigService.GetAwardsForDailyBox();
            return GetAward(balance, GetAvailableAwards(awards, availableBoosters));
        }

        private static MagicBoxAward GetAward(int balance, List<MagicBoxAwardConfig> awards)
        {
            // An empty candidate list yields null rather than a draw.
            if (awards.Count > 0)
            {
                var awardRandomItems = new List<AwardRandomItem>();
                foreach (var award in awards)
                {
                    // Weight is the ratio of the smaller to the larger of balance and price
                    // weight, scaled to 100000, made non-negative and raised by 1 so no candidate
                    // has zero weight. Example: balance 30 gives price weight 60 a weight of 50001
                    // and price weight 300 a weight of 10001. With balance -20 and price weight 50
                    // the ratio is -0.4, which becomes 40001.
                    var weight = Mathf.Abs(Mathf.RoundToInt((float)Mathf.Min(balance, award.priceWeight) / Mathf.Max(balance, award.priceWeight) * 100000)) + 1;
                    awardRandomItems.Add(new AwardRandomItem(award.id, weight));
                }

                var randomAward = RandomWeight.Random(awardRandomItems);
                // The drawn id is resolved through the shared lookup, and that config builds the
                // award instance.
                return Awards[randomAward.id].GetAward();
            }

            return null;
        }

        /// <summary>
        /// Keeps the box's award items in their configured order, removing only booster awards
        /// whose booster is missing from availableBoosters; wallet and follower awards always pass.
        /// Any awardId absent from the award configs makes the Awards lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private static List<MagicBoxAwardConfig> GetAvailableAwards(List<MagicBoxesConfig.MagicBoxAwardItem> awards, List<BallType> availableBoosters)
        {
            var unavailableAwards = new List<int>();
            var boosterAwards = AwardsConfigs.boosterAwards;
            foreach (var boosterAward in boosterAwards)
            {
                if (!availableBoosters.Contains(boosterAward.boosterId))
                {
                    unavailableAwards.Add(boosterAward.id);
                }
            }

            var availableAwards = new List<MagicBoxAwardConfig>();
            foreach (var award in awards)
            {
                if (!unavailableAwards.Contains(award.awardId))
                {
                    availableAwards.Add(Awards[award.awardId]);
                }
            }

            return availableAwards;
        }

        /// <summary>
        /// Carries an award id and its computed weight in the shape RandomWeight.Random reads; the
        /// weight is exposed through the RandomWeight property.
        /// </summary>
        private struct AwardRandomItem : RandomWeight.WeightValue
        {
            public int id;

            public int weight;

            public AwardRandomItem(int id, int weight)
            {
                this.id = id;
                this.weight = weight;
            }

            public int RandomWeight
            {
                get
                {
                    return this.weight;
                }
            }
        }
    }
}
