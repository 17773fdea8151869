/*
 * Painter ball that, when triggered, activates and bangs only itself. It paints each other nearby
 * ball that has a real colour (not AnyColor or NOColor) in its own colour through that ball's
 * SetColor, so balls with an empty SetColor keep their colour. It scores a flat score once
 * activated.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallPainter : Ball
    {
        public override bool CheckEmission(Ball ball)
        {
            return ball.ballColor != BallColor.AnyColor && ball.ballColor != BallColor.NOColor;
        }

        public override void ActivateEmissionBall(Ball ball)
        {
            if (ball == this)
            {
                ball.Activate();
            }
        }

        public override void PerformEmissionBall(Ball ball, int emissionNum, int comboNum, int scoreMultiplier)
        {
            if (ball == this)
            {
                Bang(emissionNum, comboNum, scoreMultiplier);
            }
            else
            {
                ball.SetColor(ballColor); 
            }
        }

        public override int GetScoreWithComboNum(int comboNum)
        {
            return isActivated ? score : 0;
        }

        public override void SetColor(BallColor color)
        {
            ballColor = color;
            spriteRenderer.sprite = config.GetSpriteByColor(ballColor);
        }
    }
}
