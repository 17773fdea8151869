using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Horizontal bar whose fill stretches from the left edge to the given fraction of the width.
	/// </summary>
	public class ProgressBarView : MonoBehaviour
	{
		public RectTransform fillTransform;

		/// <summary>
		/// Values outside 0..1 are clamped, so an overfilled achievement shows a full bar.
		/// </summary>
		public void SetValue(float value)
		{
			value = Mathf.Clamp01(value);
			fillTransform.anchorMin = new Vector2(0f, fillTransform.anchorMin.y);
			fillTransform.anchorMax = new Vector2(value, fillTransform.anchorMax.y);
		}
	}
}
