/*
 * Gift ball that takes several hits. Each Activate call advances currentState, and the ball counts
 * as activated only once currentState reaches the number of destroyStates. A bang before that
 * plays a ChangeState effect parented to the ball and shows destroyStates[currentState] instead of
 * the current sprite. A bang after that hides the sprite and shows the destroy effect with a flat
 * score.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallGift : Ball
    {
        public SpriteRenderer[] destroyStates;
        private int currentState;

        public override void Activate()
        {
            currentState++;
            // With three destroyStates, the third Activate call activates the ball; bangs after
            // the first two show states 1 and 2.
            if (currentState >= destroyStates.Length) {
				base.Activate();    
            }
        }
        public override bool CheckEmission(Ball ball)
        {
            return false;
        }
        protected override void Bang(int emissionNum, int comboNum, int scoreMultiplier)
        {
            if (isActivated)
            {
                spriteRenderer.enabled = false;
                ShowDestroyEffect(emissionNum, GetScoreWithComboNum(comboNum) * scoreMultiplier);
            }
            else
            {
                ChangeState();
            }
        }

        private void ChangeState()
        {
            var changeEffect = (GameObject)Resources.Load("Effects/" + ballType + "/ChangeState", typeof(GameObject));
            var effect = Instantiate(changeEffect, GoTransform.position, Quaternion.identity);
            effect.transform.parent = GoTransform;
            spriteRenderer.enabled = false;
            spriteRenderer = destroyStates[currentState];
            spriteRenderer.enabled = true;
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
