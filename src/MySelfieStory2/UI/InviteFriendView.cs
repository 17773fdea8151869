using System;
using RalmeNex.Localization;
using RalmeNex.Shop;
using RalmeNex.Social;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Row for one friend to invite, with the award an invite brings. The invite button reports the
	/// friend; the owner then sets the loading, invited or error state.
	/// </summary>
	public class InviteFriendView : MonoBehaviour
	{
		public event Action<ISocialProfile> onFriendInvited;

		public TextMeshProUGUI nameLabel;
		public TextMeshProUGUI awardLabel;
		public TextMeshProUGUI inviteBtnLabel;
		public Button inviteButton;
		public GameObject loadingView;
		public SocialImageView photoView;

		private ISocialProfile Profile { get; set; }

		public void Setup(ISocialProfile profile, Money award)
		{
			Profile = profile;
			nameLabel.text = profile.Fullname;
			awardLabel.text = award != null ? award.FullText : string.Empty;
			SetInviteState();

			if (profile.Photo != null)
			{
				if (profile.Photo.IsLoaded)
				{
					photoView.SetImage(profile.Photo.Image);
				}
				else
				{
					photoView.SetLoadingState();
					profile.Photo.Load(delegate(ISocialNetworkImage image)
					{
						photoView.SetImage(image.Image);
					});
				}
			}
		}

		public void OnInviteBtn()
		{
			if (onFriendInvited != null)
			{
				onFriendInvited(Profile);
			}
		}

		public void SetLoadingState()
		{
			loadingView.SetActive(true);
			inviteButton.interactable = false;
		}

		public void SetInvitedState()
		{
			SetButtonState("Invite_Friends_Button_InvitedState", false);
		}

		/// <summary>
		/// The button stays enabled after an error, so the invite can be tried again.
		/// </summary>
		public void SetErrorState()
		{
			SetButtonState("Invite_Friends_Button_ErrorState", true);
		}

		private void SetInviteState()
		{
			SetButtonState("Invite_Friends_Button_InviteState", true);
		}

		private void SetButtonState(string term, bool interactable)
		{
			loadingView.SetActive(false);
			inviteBtnLabel.text = LocalizationManager.GetTranslation(term);
			inviteButton.interactable = interactable;
		}
	}
}
