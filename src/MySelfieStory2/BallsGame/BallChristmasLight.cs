/*
 * Emits only to balls of the same type; SetColor changes the sprite but leaves ballColor
 * unchanged.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallChristmasLight : Ball
    {

		public override bool CheckEmission(Ball ball)
		{
			return ball.ballType == this.ballType;
		}

        public override void SetColor(BallColor color)
        {
			spriteRenderer.sprite = config.GetSpriteByColor(color);
		}
    }
}
