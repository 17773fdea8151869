using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Table cell for one commenter in the comments panel: the author, the attraction a comment
	/// adds and a buy button, or the followers that unlock the author.
	/// </summary>
	public class SelfieAuthorDescriptionView : TableScrollViewCell
	{
		public TextMeshProUGUI authorNameLabel;
		public TextMeshProUGUI fameLabel;
		public TextMeshProUGUI attractionLabel;
		public TextMeshProUGUI unlockLabel;
		public TextMeshProUGUI newLabel;
		public BundleSpriteView avatarView;
		public ShopItemButtonView buyButtonView;
		public GameObject lockedView;
		public GameObject newView;

		private SelfieCommentsAuthorDescription ViewModel { get; set; }

		/// <summary>
		/// Must be paired with SetInvisible, which drops the unlock handler and the buy button.
		/// </summary>
		public override void SetVisible(object data)
		{
			ViewModel = data as SelfieCommentsAuthorDescription;
			if (ViewModel == null)
			{
				return;
			}

			authorNameLabel.text = ViewModel.AuthorName;
			fameLabel.text = ViewModel.FameText;
			attractionLabel.text = ViewModel.AttractionRateText;
			unlockLabel.text = ViewModel.FollowersToUnlockText;
			newLabel.text = ViewModel.IsNewText;
			avatarView.Show(ViewModel.Avatar);
			// Comments are bought for the shown selfie, which is also the purchase source.
			buyButtonView.InitWithShopItem(ViewModel.ShopItem, ViewModel.SelfieId);

			UpdateUnlockedState(ViewModel.IsUnlocked);
			ViewModel.onUnlockedStateChanged += UpdateUnlockedState;

			gameObject.SetActive(true);
		}

		public override void SetInvisible()
		{
			if (ViewModel != null)
			{
				ViewModel.onUnlockedStateChanged -= UpdateUnlockedState;
			}
			buyButtonView.Terminate();
			avatarView.Hide();
			ViewModel = null;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// A locked author shows the unlock goal in place of the buy button.
		/// </summary>
		private void UpdateUnlockedState(bool isUnlocked)
		{
			lockedView.SetActive(!isUnlocked);
			buyButtonView.gameObject.SetActive(isUnlocked);
			newView.SetActive(ViewModel.IsNew);
		}
	}
}
