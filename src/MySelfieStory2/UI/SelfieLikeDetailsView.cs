using RalmeNex.MySelfieStory2.Selfies;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// One like tier of a selfie: the likes it needs, the attraction and award it brings, and
	/// whether it is reached.
	/// </summary>
	public class SelfieLikeDetailsView : MonoBehaviour
	{
		public TextMeshProUGUI targetLikesLabel;
		public TextMeshProUGUI attractionLabel;
		public TextMeshProUGUI awardLabel;
		public GameObject completedView;

		public void Show(SelfieDetailsLikesViewModel.LikeDescription like)
		{
			targetLikesLabel.text = like.TargetLikeCount.ToString();
			attractionLabel.text = like.AttractionRateText;
			// A tier without a configured award shows no award text.
			awardLabel.text = like.Award != null ? like.Award.FullText : string.Empty;
			completedView.SetActive(like.IsCompleted);
		}
	}
}
