/*
 * Flag ball that, when triggered, activates and bangs only itself. It recolours each nearby ball
 * that has a real colour with the colour flagColors gives for its own colour and that ball's
 * position, skipping NOColor. It scores a flat score and takes a colour only while its own is
 * NOColor. It keeps that first colour as effectColor to choose its destroy effect.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallEurope : Ball
    {
		private int activationCount;

        public CountryFlagConfigs flagColors;
        BallColor effectColor;

		public float addActivationDelay = 0.005f;

        public override float ActivationDelay
        {
            get
            {
				// Each read adds one more addActivationDelay, so with the default the second read
				// gives the base delay plus 0.01.
				activationCount++;
				return base.ActivationDelay + addActivationDelay * (activationCount);
            }
        }

		public override bool CheckEmission(Ball ball)
		{
			return ball.ballColor != BallColor.AnyColor && ball.ballColor != BallColor.NOColor;
		}

		public override GameObject destroyEffect
		{
			get
			{
                return (GameObject)Resources.Load("Effects/" + ballType + "/Destroy/" + effectColor, typeof(GameObject));
			}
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
            } else {
                BallColor flagColor = flagColors.GetBallColor(ballColor, ball.GoTransform.position );
				if (flagColor != BallColor.NOColor) {
					ball.SetColor(flagColor);
				}
			}
		}

		public override int GetScoreWithComboNum(int comboNum)
		{
            return isActivated ? score : 0;
		}

        public override void SetColor(BallColor color)
        {
			if (ballColor == BallColor.NOColor) {
				effectColor = color;
				base.SetColor(color);
			}
        }
    }
}
