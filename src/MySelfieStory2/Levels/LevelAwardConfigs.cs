/*
 * Maps groups of level ids to the per-rating rewards those levels grant; GetAwardsForLevel returns
 * the first group listing the level, or a new empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Levels
{
    [Serializable]
    public class LevelAwardConfigs
    {
        [Serializable]
        public class AwardConfig
        {
            public List<WalletMoney> ratingRewards;
            public List<string> levelIds;
        }

        public List<AwardConfig> awards;

        public List<WalletMoney> GetAwardsForLevel(string levelId)
        {
            foreach (var award in awards)
            {
                if (award.levelIds.Contains(levelId))
                {
                    return award.ratingRewards;
                }
            }
            return new List<WalletMoney>();
        }
    }
}
