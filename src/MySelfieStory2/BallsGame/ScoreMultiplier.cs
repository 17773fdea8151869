/*
 * Grows the score multiplier as activated balls matching a configured color and/or type are
 * counted. The multiplier stays 1 when neither filter is set or the target is not positive.
 */
using RalmeNex.MySelfieStory2.Levels;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class ScoreMultiplier
    {
        public ScoreMultiplier(LevelBaseConfig.LevelTaskConfig config)
        {
            Config = config;
        }

        public bool IsActivated
        {
            get
            {
                return (Config.checkColor || Config.checkType) && Config.targetCount > 0;
            }
        }
        public int Current
        {
            get
            {
                // Equals 1 plus one for each full target reached. With a target of 3, counts 0 and
                // 2 give 1, count 3 gives 2 and count 7 gives 3.
                return IsActivated ? Mathf.FloorToInt((count + Config.targetCount) / (float)Config.targetCount) : 1;
            }
        }
        public float FullProgress
        {
            get
            {
                return IsActivated ? count / (float)Config.targetCount : 0;
            }
        }
        public LevelBaseConfig.LevelTaskConfig Config { get; private set; }

        public void UpdateMultiplier(Ball ball)
        {
            if (!IsActivated)
            {
                return;
            }

            if (Config.checkColor && ball.ballColor != Config.ballColor)
            {
                return;
            }

            if (Config.checkType)
            {
                // A StoneLight target matches any of the three stone types; any other target type
                // must match exactly.
                if (Config.ballType != BallType.StoneLight)
                {
                    if (ball.ballType != Config.ballType)
                    {
                        return;
                    }
                }
                else
                {
                    if (ball.ballType != BallType.StoneLight && ball.ballType != BallType.StoneMedium && ball.ballType != BallType.StoneHard)
                    {
                        return;
                    }
                }
            }

            count++;
        }

        private int count;

    }
}
