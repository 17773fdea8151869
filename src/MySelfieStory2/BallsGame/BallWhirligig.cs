/*
 * A ball that never emits to other balls, activates only itself, scores only once activated,
 * ignores color changes, and loads its destroy effect from Resources by type and color.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallWhirligig : Ball
    {
        public override GameObject destroyEffect
        {
            get
            {
                // Loaded on each read of the property, and null when no asset exists at that path.
                return Resources.Load("Effects/" + ballType.ToString() + "/Destroy/" + ballColor.ToString(), typeof(GameObject)) as GameObject;
            }
        }

        public override bool CheckEmission(Ball ball)
        {
            return false;
        }

        public override void ActivateEmissionBall(Ball ball)
        {
            // Only the ball itself is activated; any other ball passed in is left untouched.
            if (ball == this)
                ball.Activate();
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
