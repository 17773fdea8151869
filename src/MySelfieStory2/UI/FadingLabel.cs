using System.Collections;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Hint label that fades in, stays for a while and fades out again.
	/// </summary>
	public class FadingLabel : SubstrateLabelView
	{
		public CanvasGroup canvasGroup;
		public float fadeTime = 0.3f;
		public float showTime = 3f;

		/// <summary>
		/// A call while the label is showing starts the fade over from the current alpha.
		/// </summary>
		public void ShowDescription()
		{
			gameObject.SetActive(true);
			StopAllCoroutines();
			StartCoroutine(ShowProgress());
		}

		private IEnumerator ShowProgress()
		{
			yield return Fade(canvasGroup.alpha, 1f);

			float timer = 0f;
			while (timer < showTime)
			{
				yield return null;
				timer += Time.unscaledDeltaTime;
			}

			yield return Fade(1f, 0f);
		}

		private IEnumerator Fade(float from, float to)
		{
			float timer = 0f;
			while (true)
			{
				canvasGroup.alpha = Mathf.Lerp(from, to, Mathf.Clamp01(timer / fadeTime));
				if (timer >= fadeTime)
				{
					yield break;
				}
				yield return null;
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
