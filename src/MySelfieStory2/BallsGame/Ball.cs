/*
 * Base ball for the balls game, holding type, colour, score, activation delay and effects that
 * subclasses override. An activated ball starts emission: GetEmissionBalls collects every Ball
 * whose collider overlaps a circle of radius around it and passes CheckEmission, by default same
 * colour or AnyColor. The emitting ball then decides each found ball's fate through
 * ActivateEmissionBall and PerformEmissionBall, and by default that ball is activated and then
 * bangs. Bang hides the sprite and shows a destroy effect with the score. The score is 0 unless
 * Activate ran first, so activation must come before the bang.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class Ball: MonoBehaviour
    {
        public bool isActivated { get; private set; }

        public Transform goTransform;
        public SpriteRenderer spriteRenderer;

        public BallType ballType;
        public BallColor ballColor;

        public GameSpritesConfig config;

		public float radius = 1;

        public bool touchable = true;
        public int score = 1;
        public float activationDelay = 0.05f;
        public bool bonusForCombo = true;
        /// <summary>
        /// Set through HideAndInactive; while true, IsTouchable reports false even when touchable
        /// is set.
        /// </summary>
        protected bool inactive;

        public Transform GoTransform
        {
            get
            {
                if (goTransform == null)
                {
                    goTransform = transform;
                }
                return goTransform;
            }
        }

        public virtual float ActivationDelay
        {
            get
            {
                return this.activationDelay;
            }
        }

        public bool IsTouchable{
            get{
                return this.touchable && !this.inactive;
            }
        }

        public virtual GameObject spawnEffect
        {
            get{
                return null;
            }
        }

        public virtual GameObject destroyEffect{
            get
            {
                // Loads a prefab from Resources at Effects/<ballType>/Destroy/<ballColor> by enum
                // name; if none exists Load returns null and ShowDestroyEffect shows nothing.
                return (GameObject)Resources.Load("Effects/" + ballType + "/Destroy/" + ballColor, typeof(GameObject));
            }
        }

        public virtual GameObject replaceEffect
        {
            get
            {
                return null;
            }
        }

        public virtual bool CheckEmission(Ball ball)
        {
            return ball.ballColor == this.ballColor || ball.ballColor == BallColor.AnyColor;
        }

        public virtual void Activate()
        {
            isActivated = true;
        }

        public void Remove()
        {
            Destroy(gameObject);
        }

		public virtual void SetColor(BallColor color)
		{
			ballColor = color;
			if (config != null)
			{
				spriteRenderer.sprite = config.GetSpriteByColor(ballColor);
			}
		}
		
		public virtual List<Ball> GetEmissionBalls()
		{
			var rv = new List<Ball>();
			if (isActivated)
			{
				// OverlapCircleAll also returns this ball's own collider, if it has one, so the
				// list can hold this ball when CheckEmission accepts it.
				var colliders = Physics2D.OverlapCircleAll(GoTransform.position, radius);
				foreach (Collider2D collider in colliders)
				{
					var ball = collider.GetComponent<Ball>();
					if (ball != null && CheckEmission(ball))
					{
						rv.Add(ball);
					}
				}
			}
			return rv;
		}

        public virtual void ActivateEmissionBall(Ball ball)
        {
			ball.Activate();
        }

        public virtual void PerformEmissionBall(Ball ball, int emissionNum, int comboNum, int scoreMultiplier)
        {
            ball.Bang(emissionNum, comboNum, scoreMultiplier);
        }

		public virtual void PerformGameChanges(Game game)
		{

		}

        public virtual void PerformGameChangesOnComboStart(Game game)
        {

        }

        public virtual void PerformGameChangesOnComboFinish(Game game)
        {

        }

        protected virtual void Bang(int emissionNum, int comboNum, int scoreMultiplier)
        {
            spriteRenderer.enabled = false;
            ShowDestroyEffect(emissionNum, GetScoreWithComboNum(comboNum) * scoreMultiplier);
        }

        public virtual int GetScoreWithComboNum(int comboNum)
        {
            // Example: score 1 and comboNum 4 give 4; an unactivated ball gives 0.
            return isActivated ? score * comboNum : 0;
        }

		public void ShowSpawnEffect()
		{
			GameObject prefab = spawnEffect;
			if (prefab != null)
			{
				GameObject effectObj = Instantiate(prefab, GoTransform.position, Quaternion.identity);
				effectObj.transform.parent = GoTransform.parent;
			}
		}
		public void ShowDestroyEffect(int pitchIndex, int currentScore)
		{
			GameObject prefab = destroyEffect;
			if (prefab != null)
			{
				GameObject effectObj = Instantiate(prefab, GoTransform.position, Quaternion.identity);
				effectObj.transform.parent = GoTransform.parent;
                var effect = effectObj.GetComponentInChildren<BallCrackEffect>();
                if (effect != null){
                    effect.Setup(currentScore);
                }
				AudioSource soundEffect = effectObj.GetComponent<AudioSource>();
				if(soundEffect != null){
					// Each emission step raises the pitch by 0.05, so pitchIndex 3 plays 0.15
					// above the prefab's pitch.
					soundEffect.pitch += 0.05f * pitchIndex;
				}
			}
		}
		
        public virtual void HideAndInactive(bool flag)
        {
            inactive = flag;
        }
    }
}
