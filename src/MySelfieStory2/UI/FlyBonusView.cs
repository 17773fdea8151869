using System;
using System.Collections;
using RalmeNex.MySelfieStory2.FlyBonuses;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// A bonus flying across the screen: a tap before the flight ends collects it, otherwise it
	/// is missed. Either way the finish callback runs once and the view destroys itself.
	/// </summary>
	public class FlyBonusView : RectObject
	{
		public TextMeshProUGUI awardLabel;
		public AudioClip collectSFX;
		public float flyTime = 8f;
		public Vector2 flyDistance = new Vector2(0f, 1200f);

		private FlyBonus bonus;
		private AudioSource audioSource;
		private Action<FlyBonus, bool> finishCallback;

		public void Init(FlyBonus bonus, AudioSource audioSource, Action<FlyBonus, bool> finishCallback)
		{
			this.bonus = bonus;
			this.audioSource = audioSource;
			this.finishCallback = finishCallback;

			awardLabel.text = bonus.AwardDescription;
			gameObject.SetActive(true);
			StartCoroutine(FlyProgress());
		}

		public void OnBonusBtn()
		{
			if (finishCallback == null)
			{
				return;
			}

			if (audioSource != null && collectSFX != null)
			{
				audioSource.PlayOneShot(collectSFX);
			}
			Finish(true);
		}

		private IEnumerator FlyProgress()
		{
			float timer = 0f;
			Vector2 startPosition = RectTransform.anchoredPosition;

			while (timer < flyTime)
			{
				RectTransform.anchoredPosition = startPosition + flyDistance * (timer / flyTime);
				yield return null;
				// Unscaled, as the spawn timer, so the bonus keeps flying while the game is paused.
				timer += Time.unscaledDeltaTime;
			}

			Finish(false);
		}

		private void Finish(bool collected)
		{
			StopAllCoroutines();
			// The callback is cleared before it runs, so a late tap cannot report the bonus twice.
			var callback = finishCallback;
			finishCallback = null;
			callback(bonus, collected);
			Destroy(gameObject);
		}
	}
}
