/*
 * Lists the friends a social network offers for inviting, one view per friend, and sends invites.
 * While loading, a spinner view is shown. The reply then brings an error text, the localized
 * no-friends text, or the list. A completed invite marks the view invited and deposits
 * inviteAward; a failed one marks it as an error. friendViews maps each profile to its view and is
 * what Terminate uses to unsubscribe and destroy the views.
 */
using I2.Loc;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Shop;
using RalmeNex.Social;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class InviteFriendsListController : MonoBehaviour
    {
        public Money inviteAward;
        public Text messageLabel;
        public Transform contentView;
        public InviteFriendView inviteFriendViewPrefab;
        public GameObject loadingView;

        /// <summary>
        /// Looked up on each read, so it follows the current language.
        /// </summary>
        private string InviteFriendMessage
        {
            get
            {
                string message = string.Empty;
                string term = "InviteFriendRequest_Message";
                LocalizationManager.TryGetTermTranslation(term, out message);

                return message;
            }
        }

        private string NoFriendsMessage
        {
            get
            {
                string message = string.Empty;
                string term = "NoFriendsToInvite";
                LocalizationManager.TryGetTermTranslation(term, out message);
                return message;
            }
        }

        private ISocialNetwork socialNetwork;
        private SocialNetworkType socialNetworkType;

        public Dictionary<ISocialProfile, InviteFriendView> friendViews = new Dictionary<ISocialProfile, InviteFriendView>();

        public void InitWithSocialNetwork(SocialNetworkType socialNetworkType)
        {
            this.socialNetworkType = socialNetworkType;
            // Must be set before LoadFriends, which sends its request through it.
            socialNetwork = SocialNetworks.GetSocialNetworkByType(socialNetworkType);
            gameObject.SetActive(true);
            LoadFriends();
        }

        public void Terminate()
        {
            gameObject.SetActive(false);
            foreach (var friend in friendViews.Keys)
            {
                friendViews[friend].onFriendInvited -= OnFriendInvited;
                Destroy(friendViews[friend].gameObject);
            }
            friendViews.Clear();
        }

        private void LoadFriends()
        {
            loadingView.SetActive(true);
            messageLabel.gameObject.SetActive(false);
            socialNetwork.GetFriendsToInvite((SocialNetworkRequestState state, List<ISocialProfile> friendList) =>
            {
                loadingView.SetActive(false);
                if (state.state != SocialNetworkRequestState.RequestState.Complete)
                {
                    // Falls back to a fixed "Error" text when the failure has no message.
                    messageLabel.text = string.IsNullOrEmpty(state.errorMessage) ? "Error" : state.errorMessage;
                    messageLabel.gameObject.SetActive(true);
                }
                else
                {
                    // An empty list only shows the message; the loop below then adds nothing.
                    if (friendList.Count == 0)
                    {
                        messageLabel.text = NoFriendsMessage;
                        messageLabel.gameObject.SetActive(true);
                    }

                    foreach (var friend in friendList)
                    {
                        InviteFriendView friendView = Instantiate(inviteFriendViewPrefab);
                        Transform friendTransform = friendView.transform;
                        friendTransform.SetParent(contentView);
                        // Reparenting keeps world scale by default, so local scale is reset to fit
                        // the content view.
                        friendTransform.localScale = Vector3.one;
                        friendView.Setup(friend, inviteAward);
                        friendView.onFriendInvited += OnFriendInvited;
                        // Dictionary.Add throws on a key already present, so each profile in the
                        // reply must be a distinct object.
                        friendViews.Add(friend, friendView);
                    }
                }
            });
        }

        private void OnFriendInvited(ISocialProfile friend)
        {
            // The friend must be a key added in LoadFriends, or the indexer throws.
            InviteFriendView friendView = friendViews[friend];
            friendView.SetLoadingState();
            socialNetwork.InviteFriend(friend, InviteFriendMessage, (SocialNetworkRequestState state) =>
            {
                // The view is gone when the list was closed before the reply; the invite still counts.
                if (state.state == SocialNetworkRequestState.RequestState.Complete)
                {
                    // Unity objects compare equal to null after Destroy, which is what this check
                    // relies on.
                    if (friendView != null)
                    {
                        friendView.SetInvitedState();
                    }
                    DataService.Deposit(inviteAward);
                }
                else if (friendView != null)
                {
                    friendView.SetErrorState();
                }
            });
        }
    }
}
