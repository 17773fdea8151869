/*
 * Wraps a level's base and balance configs plus its rating awards behind read-only properties. It
 * derives gameplay values from them: the combo reward for a number of activated balls, special
 * balls released between two scores, and a weighted random spawn colour. It also computes the
 * play-on price, a 0..3 rating and a continuous rating progress. Instances come from
 * ConfigService.GetConfig, and the list properties return the underlying lists themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.AssetBundles;
using RalmeNex.RemoteConfig;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Levels
{
	public class LevelConfig
	{
        LevelBaseConfig baseConfig;
        LevelBalanceConfig balanceConfig;

        /// <summary>
        /// Indexed by rating minus one in GetAward; empty when no award group lists the level.
        /// </summary>
        List<WalletMoney> awards;

		public LevelConfig(string levelId, LevelBaseConfig baseConfig, LevelBalanceConfig balanceConfig, List<WalletMoney> awards)
		{
		    this.baseConfig = baseConfig;
            this.balanceConfig = balanceConfig;
            LevelId = levelId;
		    this.awards = awards;
		}

	    public string LevelId { get; private set; }

        public LevelBaseConfig.LevelStepsType StepsType
        {
            get
            {
                return baseConfig.stepsType;
            }
        }

        public int StepsCount
        {
            get
            {
                return baseConfig.stepsCount;
            }
        }

        public LevelBaseConfig.LevelLikesInfo LevelLikes
        {
            get
            {
                return baseConfig.levelLikes;
            }
        }

        public List<LevelBaseConfig.LevelTaskConfig> Tasks
        {
            get
            {
                return baseConfig.tasks;
            }
        }

        public int BallsInCup
        {
            get
            {
                return baseConfig.ballsInCup;
            }
        }

        public BallType DefaultBallType
        {
            get
            {
                return baseConfig.defaultBallType;
            }
        }

        public BallType StepsBonusBallType
        {
            get
            {
                return baseConfig.stepsBonusBallType;
            }
        }

        public List<BallType> AvailableBoosters
        {
            get
            {
                return baseConfig.availableBoosters;
            }
        }

        public List<LevelBaseConfig.ComboReward> ComboRewards
        {
            get
            {
                return baseConfig.comboRewards;
            }
        }

        public LevelBaseConfig.LevelTaskConfig ScoreMultiplier
        {
            get
            {
                return baseConfig.scoreMultiplier;
            }
        }

        public bool RandomizePrewarmBalls
        {
            get
            {
                return balanceConfig.randomizePrewarmBalls;
            }
        }

        public List<LevelBalanceConfig.PrewarmBall> PrewarmBalls
        {
            get
            {
                return balanceConfig.prewarmBalls;
            }
        }

        public List<Vector3> PrewarmBallsPositions
        {
            get
            {
                return balanceConfig.prewarmBallsPositions;
            }
        }

        public List<LevelBalanceConfig.SpawnBallColor> SpawnBallColors
        {
            get
            {
                return balanceConfig.spawnBallColors;
            }
        }

        public List<LevelBalanceConfig.SpecialBall> SpecialBalls
        {
            get
            {
                return balanceConfig.specialBalls;
            }
        }

        /// <summary>
        /// Walks the rewards in list order, keeping the last one whose ballsInCombo is at most
        /// activatedBalls; once an exact match is kept, later entries are skipped. Example:
        /// thresholds 4, 6, 8 with 7 activated balls keep 4, then 6, then skip 8, so 6's ball type
        /// is returned. With no qualifying entry it returns false and Default.
        /// </summary>
        public bool GetRewardBallType(int activatedBalls, out BallType ballType)
        {
            ballType = BallType.Default;
            
            bool found = false;
            int lastBallCount = 0;
            foreach (var comboReward in ComboRewards)
            {
                if (lastBallCount >= activatedBalls || activatedBalls < comboReward.ballsInCombo)
                {
                    continue;
                }

                lastBallCount = comboReward.ballsInCombo;
                ballType = comboReward.ballType;
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Each entry releases count balls, one per step of (maxScore - minScore) / (count - 1)
        /// rounded up, counted from minScore. One copy is added per ball whose threshold lies
        /// between lastScore and score. Example: min 100, max 500, count 5 gives step 100; going
        /// from 150 to 320 moves the index from ceil(50/100) = 1 to ceil(220/100) = 3, adding two
        /// copies. With count 1 the step is 1, so the single ball arrives once score passes
        /// minScore. A score that has not risen adds nothing.
        /// </summary>
        public List<LevelBalanceConfig.SpecialBall> GetSpecialBalls(int score, int lastScore)
        {
            var specialBalls = new List<LevelBalanceConfig.SpecialBall>();
            foreach (var item in SpecialBalls)
            {
                var scoreStep = item.count;
                if (item.count > 1)
                {
                    scoreStep = Mathf.CeilToInt((item.maxScore - item.minScore) / ((float) item.count - 1));
                }

                var lastBallIndex = Mathf.CeilToInt(Mathf.Clamp(lastScore - item.minScore, 0, int.MaxValue)/(float) scoreStep);
                lastBallIndex = Mathf.Clamp(lastBallIndex, 0, lastBallIndex);
                var currentBallIndex = Mathf.CeilToInt(Mathf.Clamp(score - item.minScore, 0, int.MaxValue) / (float) scoreStep);
                currentBallIndex = Mathf.Clamp(currentBallIndex, 0, item.count);
                for (int i = 0; i < (currentBallIndex - lastBallIndex); i++)
                {
                    specialBalls.Add(item);
                }
            }

            return specialBalls;
        }

        /// <summary>
        /// Weighted random spawn colour. With weights 100 and 100, r in 0..199: 0..99 picks the
        /// first and 100..199 the second. Brown is the fallback when the loop ends without a match.
        /// </summary>
        public BallColor RandomColor
        {
            get
            {
                var spawnColors = balanceConfig.spawnBallColors;
                var colorsWeight = 0;
                foreach (var c in spawnColors)
                {
                    colorsWeight += c.weight;
                }
                // The int overload excludes colorsWeight, so r lies in 0..total-1. An entry with
                // weight 0 always passes the subtraction test and is never picked, and an empty
                // list falls through to Brown.
                var r = UnityEngine.Random.Range(0, colorsWeight);
                foreach (var item in spawnColors)
                {
                    if (r - item.weight >= 0)
                    {
                        r -= item.weight;
                    }
                    else
                    {
                        return item.color;
                    }
                }
                return BallColor.Brown;
            }
        }

	    /// <summary>
	    /// Keeps the base price's currency and scales its amount by rate^playOnCount, rounded to
	    /// the nearest int: base 50, rate 2 and count 2 give 50 * 4 = 200.
	    /// </summary>
	    public WalletMoney GetPlayOnPrice(int playOnCount)
	    {
	        return new WalletMoney(baseConfig.playOnBasePrice.CurrencyId, 0)
	        {
	            Amount = Mathf.RoundToInt(baseConfig.playOnBasePrice.Amount*Mathf.Pow(baseConfig.playOnPriceRate, playOnCount))
	        };
	    }

	    /// <summary>
	    /// Thresholds are inclusive lower bounds: with bronze 100, silver 200 and gold 300, score
	    /// 99 gives 0, 100 gives 1, 250 gives 2 and 300 gives 3.
	    /// </summary>
	    public int GetRating(int score)
	    {
            if (score < LevelLikes.bronzeLikeScore)
            {
                return 0;
            }
            else if (score >= LevelLikes.bronzeLikeScore && score < LevelLikes.silverLikeScore)
            {
                return 1;
            }
            else if (score >= LevelLikes.silverLikeScore && score < LevelLikes.goldLikeScore)
            {
                return 2;
            }
            else
            {
                return 3;
            }
	    }

        /// <summary>
        /// The integer part is the rating and the fraction is progress towards the next threshold:
        /// with bronze 100 and silver 200, score 150 gives 1 + 50/100 = 1.5. Rating 3 returns
        /// exactly 3.
        /// </summary>
        public float GetRatingProgress(int score)
	    {
            var rating = GetRating(score);
            switch (rating)
            {
                case 0:
                    return Mathf.Clamp01(score / (float)LevelLikes.bronzeLikeScore);

                case 1:
                    return 1 + Mathf.Clamp01((score - LevelLikes.bronzeLikeScore) / (float) (LevelLikes.silverLikeScore - LevelLikes.bronzeLikeScore));

                case 2:
                    return 2 + Mathf.Clamp01((score - LevelLikes.silverLikeScore) / (float)(LevelLikes.goldLikeScore - LevelLikes.silverLikeScore));

                default:
                    return 3;
            }
	    }

        /// <summary>
        /// Rating 1 maps to the first award. Ratings at or below 1 use index 0, and ratings past
        /// the end use the last award: with three awards, rating 0 gives index 0 and rating 5 gives
        /// index 2. Returns null when there are no awards.
        /// </summary>
        public WalletMoney GetAward(int rating)
	    {
	        if (awards != null && awards.Count > 0)
	        {
	            return awards[Mathf.Clamp(rating - 1, 0, awards.Count - 1)];
	        }
            return null;
	    }
	}
}
