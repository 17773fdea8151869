/*
 * Shows either the connect state or the connected state for the one social network chosen by
 * networkType. When a profile exists, it shows the user's name and photo. The network object is
 * looked up on first use and cached. Init sets the labels, building the connect label from a
 * format string and the network's localized name, then calls UpdateState. The connect and logout
 * buttons call the network and then UpdateState, which picks the active state view from whether
 * UserProfile is null.
 */
using RalmeNex.Social;
using TMPro;
using RalmeNex.Localization;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class SocialNetworkPanelController : MonoBehaviour
    {
        public TextMeshProUGUI connetctToLabel;
        public TextMeshProUGUI inviteFriendsLabel;
        public TextMeshProUGUI logoutLabel;
        public SocialNetworkType networkType;

        public GameObject connectToStateView;
        public GameObject connectedStateView;

        public TextMeshProUGUI userNameText;
        public SocialImageView photoView;

        private ISocialNetwork socialNetwork;

        public InviteFriendsViewController inviteFriendsController;
        public LoadingViewController loadingViewController;

        /// <summary>
        /// Looked up by networkType on first use and then cached. Changing networkType afterwards
        /// does not change the cached network.
        /// </summary>
        private ISocialNetwork SocialNetwork
        {
            get
            {
                if (socialNetwork == null)
                {
                    socialNetwork = Social.SocialNetworks.GetSocialNetworkByType(networkType);
                }

                return socialNetwork;
            }
        }

        public void Init()
        {
            logoutLabel.text = LocalizationManager.GetTranslation("Logout_Label");
            inviteFriendsLabel.text = LocalizationManager.GetTranslation("Invite_Friends_Label");
            var format = LocalizationManager.GetTranslation("Connect_To_Social_Network_Format");
            // The enum member's name is the localization key for the network's display name, which
            // fills the format's first placeholder.
            var network = LocalizationManager.GetTranslation(networkType.ToString());
            connetctToLabel.text = string.Format(format, network);
            UpdateState();
        }

        public void Terminate()
        {
            
        }

        public void OnInviteFriendsBtn()
        {
            inviteFriendsController.InitWithNetwork(networkType);
        }

        public void OnConnectBtn()
        {
            // The loading view is optional; the null checks let the panel work without one.
            if (loadingViewController != null)
            {
                loadingViewController.StartLoading();
            }
            
            // The callback ignores its state and profile arguments and reads UserProfile again in
            // UpdateState. The loading view finishes whatever state is reported.
            SocialNetwork.GetUserProfile((state, profile) =>
            {
                UpdateState();
                if (loadingViewController != null)
                {
                    loadingViewController.FinishLoading();
                }
            });
        }

        public void OnLogoutBtn()
        {
            SocialNetwork.Logout();
            UpdateState();
        }

        public void UpdateState()
        {
            if (SocialNetwork.UserProfile != null)
            {
                var profile = SocialNetwork.UserProfile;
                userNameText.text = profile.Fullname;
                // When there is no photo, photoView is left untouched.
                if (profile.Photo != null)
                {
                    if (profile.Photo.IsLoaded)
                    {
                        photoView.SetImage(profile.Photo.Image);
                    }
                    else
                    {
                        // Shows a loading state until the Load callback supplies the image.
                        photoView.SetLoadingState();
                        profile.Photo.Load(image => { photoView.SetImage(image.Image); });
                    }
                }
            }

            connectToStateView.SetActive(SocialNetwork.UserProfile == null);
            connectedStateView.SetActive(SocialNetwork.UserProfile != null);
        }
    }
}
