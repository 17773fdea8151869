using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Level rating progress from 0 to 3: the bar fills across all three like thresholds and each
	/// reached threshold lights its mark.
	/// </summary>
	public class RatingProgressView : MonoBehaviour
	{
		public ProgressBarView progressBar;
		public GameObject bronzeLikeView;
		public GameObject silverLikeView;
		public GameObject goldLikeView;

		/// <summary>
		/// The whole part is the reached rating and the fraction the way to the next one; e.g.
		/// 1.5 lights bronze and fills half of the bar.
		/// </summary>
		public void UpdateValues(float ratingProgress)
		{
			progressBar.SetValue(ratingProgress / 3f);
			bronzeLikeView.SetActive(ratingProgress >= 1f);
			silverLikeView.SetActive(ratingProgress >= 2f);
			goldLikeView.SetActive(ratingProgress >= 3f);
		}
	}
}
