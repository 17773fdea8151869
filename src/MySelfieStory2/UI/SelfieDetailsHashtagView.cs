using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Hashtag chip on the selfie details; it turns transparent while its award flies in.
	/// </summary>
	public class SelfieDetailsHashtagView : SubstrateLabelView
	{
		public CanvasGroup canvasGroup;

		public void SetTransparent(bool transparent)
		{
			canvasGroup.alpha = transparent ? 0f : 1f;
		}
	}
}
