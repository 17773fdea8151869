/*
 * Chain ball that emits only to balls of its own colour and scores a flat score once activated.
 * Its ActivationDelay grows by addActivationDelay on each read.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallChain : Ball
    {

		public float addActivationDelay = 0.005f;

		private int activationCount;

        public override float ActivationDelay
        {
            get
            {
				activationCount++;
				return base.ActivationDelay + addActivationDelay * (activationCount);
            }
        }

		public override bool CheckEmission(Ball ball)
		{
			return ball.ballColor == this.ballColor;
		}

		public override int GetScoreWithComboNum(int comboNum)
		{
            return isActivated ? score : 0;
		}

        public override void SetColor(BallColor color)
        {
			this.ballColor = color;
			spriteRenderer.sprite = config.GetSpriteByColor(ballColor);
		}
    }
}
