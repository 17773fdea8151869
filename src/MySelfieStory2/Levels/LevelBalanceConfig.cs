/*
 * Serializable balance data for a level: which balls start on the board and where, the weighted
 * colours used when spawning, and special balls released over score ranges. LevelConfig exposes
 * these fields and reads them in RandomColor and GetSpecialBalls.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;

namespace RalmeNex.MySelfieStory2.Levels
{
	[System.Serializable]
	public class LevelBalanceConfig
    {
        [System.Serializable]
        public class PrewarmBall
        {
            public PrewarmBall(BallType ballType, BallColor color)
            {
                this.ballType = ballType;
                this.color = color;
            }

            public BallType ballType;
            public BallColor color = BallColor.AnyColor;
            public bool customPositionOffset;
            /// <summary>
            /// Range limits the inspector slider for this value to -2..2.
            /// </summary>
            [Range(-2f, 2f)]
            public float positionOffset;
        }

        [System.Serializable]
        public class SpawnBallColor
        {
            public BallColor color = BallColor.AnyColor;
            /// <summary>
            /// Relative weight; with the default of 100 on every entry, spawns split evenly between
            /// colours.
            /// </summary>
            public int weight = 100;
        }

        [System.Serializable]
        public class SpecialBall
        {
            public BallType ballType;
            public BallColor color = BallColor.AnyColor;
            /// <summary>
            /// Together with maxScore and count, this sets the score span over which
            /// LevelConfig.GetSpecialBalls releases count balls of this kind.
            /// </summary>
            public int minScore;
            public int maxScore;
            public int count = 1;
        }

        public bool randomizePrewarmBalls = true;

        public List<PrewarmBall> prewarmBalls = new List<PrewarmBall>();
        public List<Vector3> prewarmBallsPositions = new List<Vector3>();

        public List<SpawnBallColor> spawnBallColors = new List<SpawnBallColor>();
        public List<SpecialBall> specialBalls = new List<SpecialBall>();
    }
}
