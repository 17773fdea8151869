/*
 * Filter ball that emits to up to numberOfBalls randomly chosen nearby balls of other types and
 * scores a flat score once activated. Its bang adds a CameraPostEffect to the main camera with a
 * random shader from effectShaders. OnDestroy removes that effect again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallFilter : Ball
    {
		public float addActivationDelay = 0.005f;
		public List<Shader> effectShaders;

        private int activationCount;


        public int numberOfBalls = 3;
        private CameraPostEffect filterEffect;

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
            return ball.ballType != ballType;
        }

        public override List<Ball> GetEmissionBalls(){
			var rv = new List<Ball>();
			if (isActivated)
			{
				var colliders = Physics2D.OverlapCircleAll(GoTransform.position, radius);
				foreach (Collider2D collider in colliders)
				{
					var ball = collider.GetComponent<Ball>();
					if (ball != null && CheckEmission(ball))
					{
						rv.Add(ball);
					}
				}
				// Ordering by a fresh Guid for each element shuffles the list.
				rv = rv.OrderBy(a =>{
                    return Guid.NewGuid();
                }).ToList();

			}
            // Trims from the front and keeps the last numberOfBalls; with 5 found and the default
            // 3, RemoveRange(0, 2) leaves 3. An unactivated ball has an empty list, so this step
            // is skipped.
            if (rv.Count > numberOfBalls){
                rv.RemoveRange(0, rv.Count - numberOfBalls);
            }
			return rv;
        }

        public override void SetColor(BallColor color)
        {
        }

        public override int GetScoreWithComboNum(int comboNum)
        {
            return isActivated ? score : 0;
        }

        protected override void Bang(int emissionNum, int comboNum, int scoreMultiplier)
        {
            filterEffect = Camera.main.gameObject.AddComponent<CameraPostEffect>();
            // Int Random.Range excludes the upper bound, so any shader in the list can be picked.
            filterEffect.shader = effectShaders[UnityEngine.Random.Range(0, effectShaders.Count)];
            base.Bang(emissionNum, comboNum, scoreMultiplier);
        }

        private void OnDestroy()
        {
            if (filterEffect != null){
                filterEffect.Remove();
            }
        }
    }
}
