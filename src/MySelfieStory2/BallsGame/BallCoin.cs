/*
 * Coin ball that never emits to other balls. When it bangs, it deposits its award through
 * DataService and shows the destroy effect with the award amount in place of a score.
 */
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Wallet;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallCoin : Ball {

        public WalletMoney award;

        public override bool CheckEmission(Ball ball)
        {
            return false;
        }

        public override List< Ball > GetEmissionBalls() 
        {
            return new List<Ball>();
        }

        public override void SetColor(BallColor color)
        {
        }

        protected override void Bang(int emissionNum, int comboNum, int scoreMultiplier)
        {
            DataService.Deposit(award);
            spriteRenderer.enabled = false;
            ShowDestroyEffect(emissionNum, award.Amount);
        }
    }
}
