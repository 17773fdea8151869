using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Timeline;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Offer over a locked timeline photo: the followers that unlock it, or a buy button to unlock
	/// it now.
	/// </summary>
	public class UnlockTimelinePhotoView : MonoBehaviour
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI targetFollowersLabel;
		public TextMeshProUGUI unlockNowLabel;
		public ShopItemButtonView buyButtonView;

		public void Show(ComeOutTimelinePhotoViewModel viewModel)
		{
			titleLabel.text = LocalizationManager.GetTranslation("Unlock_Shot_Title");
			unlockNowLabel.text = LocalizationManager.GetTranslation("Unlock_Now_Label");
			targetFollowersLabel.text = viewModel.TargetFollowersCountText;
			// The photo's selfie is the purchase source.
			buyButtonView.InitWithShopItem(viewModel.ShopItem, viewModel.SelfieId);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Safe to call when not shown.
		/// </summary>
		public void Hide()
		{
			buyButtonView.Terminate();
			gameObject.SetActive(false);
		}
	}
}
