/*
 * Snow ball that never emits to other balls and ignores colour changes. Once activated, it scores
 * a flat score whatever the combo number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallSnow : Ball
    {
        public override bool CheckEmission(Ball ball)
        {
            return false;
        }

        public override List<Ball> GetEmissionBalls()
        {
			return new List<Ball>();
		}

        public override int GetScoreWithComboNum(int comboNum)
        {
            return isActivated ? score : 0;
        }

        public override void SetColor(BallColor color)
        {
        }
    }
}
