using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Shows a likes count, optionally counting up to a new value over updateAnimationTime seconds
	/// of unscaled time.
	/// </summary>
	public class SelfieLikesCountView : MonoBehaviour
	{
		public float updateAnimationTime = 1f;

		public TextMeshProUGUI countLabel;

		private int currentLikesCount;

		public void SetLikesCount(int count, bool animate = false)
		{
			// Only increases animate; a lower or equal count, or animate false, is written at
			// once. Any running count-up is stopped first, so it never overwrites the new count.
			StopAllCoroutines();
			if (currentLikesCount < count && animate)
			{
				StartCoroutine(UpdateCountProgress(count));
			}
			else
			{
				currentLikesCount = count;
				countLabel.text = currentLikesCount.ToString();
			}
		}

		IEnumerator UpdateCountProgress(int targetCount)
		{
			float timer = 0;
			// The start value is taken once, so a restart counts from whatever number was last
			// shown.
			float initialCount = currentLikesCount;

			while (true)
			{
				// Example: with updateAnimationTime 1 and timer 0.5, counting 10 to 20 shows 15.
				float progress = Mathf.Clamp01(timer / updateAnimationTime);
				currentLikesCount = Mathf.RoundToInt(Mathf.Lerp(initialCount, targetCount, progress));
				countLabel.text = currentLikesCount.ToString();

				// The clamped value is drawn first, so the final frame always shows exactly
				// targetCount.
				if (timer >= updateAnimationTime)
				{
					yield break;
				}

				yield return null;
				// Unscaled time keeps the count running while the game is paused through
				// timeScale.
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
