/*
 * Bomb ball that emits to every nearby ball except Europe balls. It scores a flat score once
 * activated, whatever the combo, ignores colour changes, and loads its replace effect by type and
 * colour.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallBomb : Ball
    {
        public override GameObject replaceEffect
        {
            get
            {
                return (GameObject)Resources.Load("Effects/" + ballType + "/Replace/" + ballColor, typeof(GameObject));
            }
        }

        public override bool CheckEmission(Ball ball)
        {
            return ball.ballType != BallType.Europe;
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
