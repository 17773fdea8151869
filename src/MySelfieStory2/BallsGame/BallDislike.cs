/*
 * Dislike ball that never emits or changes colour and spreads through the cup between combos. Each
 * hook acts on all dislikes in game.cupController.balls, whichever instance it is called on.
 * PerformGameChanges sets every dislike's disableOnThisCombo flag and
 * PerformGameChangesOnComboStart clears it on all. Unless the level is completed,
 * PerformGameChangesOnComboFinish picks one random dislike whose flag is still clear and sets its
 * flag. It then replaces one nearby unactivated ball that is neither a dislike nor a stone with a
 * new AnyColor dislike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallDislike: Ball
    {
        protected bool disableOnThisCombo = true;
        public override GameObject replaceEffect
        {
            get
            {
                return (GameObject)Resources.Load("Effects/" + ballType + "/Replace/" + ballColor, typeof(GameObject));
            }
        }

        public override bool CheckEmission(Ball ball)
        {
            return false;
        }

        public override List<Ball> GetEmissionBalls(){
            return new List<Ball>();
        }

        public override int GetScoreWithComboNum(int comboNum)
        {
            return isActivated ? score : 0;
        }

        public override void SetColor(BallColor color)
        {
        }

        public override void PerformGameChanges(Game game){
            foreach(var b in game.cupController.balls){
                if(b.ballType == BallType.Dislike){
                    BallDislike item = ( b as BallDislike);
                    item.disableOnThisCombo = true;
                }
            }
        }

        public override void PerformGameChangesOnComboStart(Game game){
            foreach (var b in game.cupController.balls)
            {
                if (b.ballType == BallType.Dislike)
                {
                    BallDislike item = (b as BallDislike);
                    item.disableOnThisCombo = false;
                }
            }
        }

        public override void PerformGameChangesOnComboFinish(Game game){
            if(game.Progress.IsCompleted){
                return;   
            }
            var needToRemoveFromCurrentCombo = new List<BallDislike>();
            foreach (var b in game.cupController.balls)
            {
                if (b.ballType == BallType.Dislike)
                {
                    BallDislike item = (b as BallDislike);
                    if(!item.disableOnThisCombo){
                        needToRemoveFromCurrentCombo.Add(item);
                    }
                }
            }
            if (needToRemoveFromCurrentCombo.Count > 0){
                // Random.Range with int arguments excludes the upper bound, so with three
                // candidates i is 0, 1 or 2.
                var i = UnityEngine.Random.Range(0, needToRemoveFromCurrentCombo.Count);
                var chosenDislike = needToRemoveFromCurrentCombo[i];
                var nearBalls = new List<Ball>();
                // The search is centred on the chosen dislike but uses this instance's radius.
                var colliders = Physics2D.OverlapCircleAll(chosenDislike.GoTransform.position, radius);
                foreach (Collider2D collider in colliders)
                {
                    var ball = collider.GetComponent<Ball>();

                    if (ball != null && !ball.isActivated)
                    {
                        if (ball.ballType != BallType.Dislike
                            && ball.ballType != BallType.StoneLight
                            && ball.ballType != BallType.StoneMedium
                            && ball.ballType != BallType.StoneHard)
                        {
                            nearBalls.Add(ball);
                        }
                    }
                }
                // Flagging the dislike keeps it from being chosen again until the next combo start
                // clears the flag.
                chosenDislike.disableOnThisCombo = true;
                // The break means at most the first qualifying ball in collider order is replaced;
                // if none qualifies, nothing is replaced but the chosen dislike stays flagged.
                foreach (var nearBall in nearBalls)
                {
                    game.cupController.ReplaceBall(nearBall, game.ballPrefabs.GetPrefab(BallType.Dislike), BallColor.AnyColor);
                    break;
                }
            }
        }
    }
}
