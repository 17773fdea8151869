using System;
using System.Collections;
using RalmeNex.MySelfieStory2.Hashtags;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// One roulette slot: it flashes a hashtag and is busy until the hashtag has faded out. The
	/// matched hashtag is reported once it has appeared, and its slot is freed for the award.
	/// </summary>
	public class HashtagsRouletteCell : RectObject
	{
		public SubstrateLabelView hashtagLabel;
		public CanvasGroup canvasGroup;
		public Color relevantColor = Color.white;
		public Color idleColor = new Color(1f, 1f, 1f, 0.5f);
		public float appearTime = 0.2f;
		public float showTime = 0.6f;

		public event Action<HashtagId, RectTransform> onCellMatched;

		public bool IsBusy { get; private set; }

		public void Show(HashtagsRouletteController.CellItem item)
		{
			IsBusy = true;
			hashtagLabel.SetLabelText(Hashtags.ConfigService.GetHashtagTitle(item.hashtagId));
			hashtagLabel.label.color = item.relevant ? relevantColor : idleColor;
			StopAllCoroutines();
			StartCoroutine(ShowProgress(item));
		}

		/// <summary>
		/// A hidden roulette drops its running flashes, so every slot starts free on the next spin.
		/// </summary>
		private void OnDisable()
		{
			StopAllCoroutines();
			canvasGroup.alpha = 0f;
			IsBusy = false;
		}

		private IEnumerator ShowProgress(HashtagsRouletteController.CellItem item)
		{
			yield return Fade(0f, 1f, appearTime);

			if (item.matched)
			{
				canvasGroup.alpha = 0f;
				IsBusy = false;
				if (onCellMatched != null)
				{
					onCellMatched(item.hashtagId, hashtagLabel.RectTransform);
				}
				yield break;
			}

			float timer = 0f;
			while (timer < showTime)
			{
				yield return null;
				timer += Time.unscaledDeltaTime;
			}

			yield return Fade(1f, 0f, appearTime);
			IsBusy = false;
		}

		private IEnumerator Fade(float from, float to, float duration)
		{
			float timer = 0f;
			while (true)
			{
				canvasGroup.alpha = Mathf.Lerp(from, to, Mathf.Clamp01(timer / duration));
				if (timer >= duration)
				{
					yield break;
				}
				yield return null;
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
