/*
 * Serializable base rules for a level: a step budget in taps or seconds, score thresholds for the
 * bronze, silver and gold likes, tasks, ball types, combo rewards and the play-on price.
 * LevelConfig wraps these fields and derives ratings and play-on prices from them.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Levels
{
	[System.Serializable]
	public class LevelBaseConfig
    {
        [System.Serializable]
        public class LevelLikesInfo
        {
            /// <summary>
            /// The thresholds should ascend bronze, silver, gold; GetRating tests them in that
            /// order, and GetRatingProgress divides by their differences.
            /// </summary>
            public int bronzeLikeScore;
            public int silverLikeScore;
            public int goldLikeScore;
        }

        [System.Serializable]
        public class LevelTaskConfig
        {
            public bool checkColor;
            public BallColor ballColor;

            public bool checkType;
            public BallType ballType;

            public int targetCount;
        }

        public enum LevelStepsType
        {
            Taps,
            Seconds
        }

        [System.Serializable]
        public class ComboReward
        {
            /// <summary>
            /// Minimum number of activated balls for this reward, as compared in
            /// LevelConfig.GetRewardBallType.
            /// </summary>
            public int ballsInCombo;
            public BallType ballType;
        }

        public LevelStepsType stepsType;
        public int stepsCount;

        public LevelLikesInfo levelLikes;
        public List<LevelTaskConfig> tasks;

        public int ballsInCup = 70;

        public BallType defaultBallType;
        public BallType stepsBonusBallType;

        public List<BallType> availableBoosters;
        public List<ComboReward> comboRewards;
        public LevelTaskConfig scoreMultiplier;

        public WalletMoney playOnBasePrice;
        /// <summary>
        /// Price multiplier per earlier play-on: with base 100 and rate 2, successive prices are
        /// 100, 200, 400.
        /// </summary>
        public float playOnPriceRate = 2f;
    }
}
