/*
 * Swaps the rating image to the sprite at the rating's index. When the rating rises and animation
 * is requested, it also plays a short bounce on the view's scale. The bounce is a coroutine
 * started by name, so each animated increase stops it by that same name and starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieLikesRatingView : MonoBehaviour
	{
		public Image ratingImage;
		public List<Sprite> ratingSprites;

		public float updateAnimationTime = 0.5f;

		private int currentRating;
		private Vector3? baseScale;
		public RectTransform rectTransform;

	    public RectTransform RectTransform
	    {
	        get
	        {
	            if (rectTransform == null)
	            {
	                rectTransform = transform as RectTransform;
	            }

	            return rectTransform;
	        }
	    }

		public void SetRating(int rating, bool animate = false)
		{
			// The rating is used directly as a list index, so it must lie between 0 and
			// ratingSprites.Count - 1.
			ratingImage.sprite = ratingSprites[rating];

			if (currentRating < rating && animate)
			{
				StopCoroutine("UpdateRatingEffect");
				StartCoroutine("UpdateRatingEffect");
			}

			currentRating = rating;
		}

		IEnumerator UpdateRatingEffect()
		{
			float timer = 0;
			// The start scale is read at the first bounce and kept, so a restart mid-bounce keeps
			// the resting scale as its base rather than the enlarged one.
			if (baseScale == null)
			{
				baseScale = RectTransform.localScale;
			}
			Vector3 initialScale = baseScale.Value;

			while (true)
			{
				float progress = Mathf.Clamp01(timer / updateAnimationTime);
				// A sine with three half-waves over the animation, damped linearly to zero and
				// scaled by 0.3. At progress 1/6 this gives sin(π/2) × (1 - 1/6) × 0.3 ≈ 0.25,
				// added to x and y. At progress 1 it is zero.
				float additionalScale = Mathf.Sin(Mathf.PI * 3f * progress) * Mathf.Lerp(1f, 0f, progress) * 0.3f;
				Vector3 addScale = new Vector3(additionalScale, additionalScale, 0f);

				RectTransform.localScale = initialScale + addScale;

				// The strict comparison allows one more frame at full progress. The scale is then
				// set exactly back to the base, so rounding leaves no residue.
				if (timer > updateAnimationTime)
				{
					RectTransform.localScale = initialScale;
					yield break;
				}

				yield return null;
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
