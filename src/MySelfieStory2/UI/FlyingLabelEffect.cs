/*
 * Replaces the base timed destroy with an animation: over showingTime the label moves up by
 * flyingDistance while its alpha fades to zero, and then the object is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class FlyingLabelEffect : LabelEffect
	{
		public float flyingDistance = 100f;

		public override void ShowProgress()
		{
			StartCoroutine (Flying ());
		}

		IEnumerator Flying()
		{
			float timer = 0f;

			Vector2 initialPosition = RectTransform.anchoredPosition;
			Vector2 targetPosition = Vector2.up * flyingDistance + initialPosition;
			Color initialColor = label.color;
			Color targetColor = new Color (initialColor.r, initialColor.g, initialColor.b, 0f);

			while (true) 
			{
				float progress = Mathf.Clamp01 (timer / showingTime);

				RectTransform.anchoredPosition = Vector2.Lerp (initialPosition, targetPosition, progress);
				label.color = Color.Lerp(initialColor, targetColor, progress);

				// The timer advances by unscaled time after each yield, so the effect still runs
				// when the time scale is zero. The frame that reaches showingTime is drawn at
				// progress 1 before the object is destroyed.
				if (timer >= showingTime)
				{
					Destroy (gameObject);
					yield break;
				}

				yield return null;
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
