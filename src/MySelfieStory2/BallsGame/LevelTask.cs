/*
 * Counts balls that match a configured color and/or type toward a target count and reports the
 * count left and a 0-to-1 progress. onTaskUpdated fires on each increment.
 */
using RalmeNex.MySelfieStory2.Levels;
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class LevelTask
    {
        public LevelTask(LevelBaseConfig.LevelTaskConfig config)
        {
            Config = config;
        }

        public LevelBaseConfig.LevelTaskConfig Config { get; private set; }
        public Action<LevelTask> onTaskUpdated;
        public int Count {
            get { return count; }
            private set
            {
                if (value != count)
                {
                    count = value;
                    onTaskUpdated?.Invoke(this);
                }
            }
        }
        private int count;
        public int TargetCount { get { return Config.targetCount; } }
        public int CountLeft { get { return Mathf.Clamp(Config.targetCount - Count, 0, int.MaxValue); } }
        public bool IsCompleted { get { return CountLeft <= 0; } }
        /// <summary>
        /// With a target of 5, a count of 2 leaves 3, so progress is 1 - 3/5 = 0.4. A count of 7
        /// clamps the count left to 0, so progress is 1.
        /// </summary>
        public float Progress { get { return 1f - CountLeft / (float)Config.targetCount; } }

        public void UpdateTask(Ball ball)
        {
            if (Config.checkColor && ball.ballColor != Config.ballColor)
            {
                return;
            }

            if (Config.checkType && ball.ballType != Config.ballType)
            {
                return;
            }

            Count++;
        }

    }
}
