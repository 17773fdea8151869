/*
 * Label effect that runs the base setup, moves itself to its anchor point and plays a one-shot
 * sound at the world origin.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	public class LargeStripeLabelEffect : LabelEffect 
	{
		public AudioClip sfx;
		public float sfxVolume = 1.0f;

		public override void Setup (string text)
		{
			base.Setup (text);

			RectTransform.anchoredPosition = Vector2.zero;

			AudioSource.PlayClipAtPoint(sfx, Vector2.zero, sfxVolume);
		}
	}
}
