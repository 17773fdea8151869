/*
 * Lets the player invite friends from a chosen social network for a wallet reward. The screen
 * shows the network choice, or, when opened through InitWithNetwork, goes straight to that
 * network's friends after appearing. Choosing a network reads the reward from remote config, loads
 * the invitable friends and adds one view per friend not yet invited on this controller. An invite
 * from a view calls the network; on success it marks the friend, deposits the reward, logs
 * analytics and plays a sound. Disappearing returns to the network choice and destroys every
 * friend view, but keeps the invited ids per network.
 */
using RalmeNex.Social;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.UI;
using RalmeNex.RemoteConfig;
using UnityEngine;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using System.Linq;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class InviteFriendsViewController : UIViewController
    {
        /// <summary>
        /// Looked up on every access from the currently selected network, so it follows
        /// SetSocialNetwork changes, including inside callbacks that run later.
        /// </summary>
        ISocialNetwork SocialNetwork {
            get
            {
                return SocialNetworks.GetSocialNetworkByType(selectedSocialNetwork);
            }
        }

        public TextMeshProUGUI title;
        public TextMeshProUGUI noFriendsLabel;
        public TextMeshProUGUI fbButtonLabel;
        public TextMeshProUGUI vkButtonLabel;

        /// <summary>
        /// LoadFriends overwrites this with the remote config entry InviteFriendAward, passing the
        /// current value along.
        /// </summary>
        public WalletMoney inviteAward;
        public AudioClip inviteAwardSfx;

        public GameObject selectSocialNetworksArea;
        public GameObject friendsArea;
        public GameObject noFriendsTitleView;

        public Transform contentView;
        public InviteFriendView inviteFriendViewPrefab;

        public LoadingViewController loadingViewController;

        private SocialNetworkType selectedSocialNetwork;
        /// <summary>
        /// True only between InitWithNetwork and the following ViewDidAppear. It decides which area
        /// ViewWillAppear shows, and is cleared once the network is set.
        /// </summary>
        private bool showWithSelectedNetwork;

        public Dictionary<ISocialProfile, InviteFriendView> friendViews = new Dictionary<ISocialProfile, InviteFriendView>();
        /// <summary>
        /// Ids invited on this controller, per network. They are kept across appearances, so
        /// friends already invited are not listed again.
        /// </summary>
        public Dictionary<SocialNetworkType, List<string>> invitedFriendsIds = new Dictionary<SocialNetworkType, List<string>>();

        public void InitWithNetwork(SocialNetworkType network)
        {
            selectedSocialNetwork = network;
            showWithSelectedNetwork = true;
            NavigationController.Push(this);
        }

        public override void ViewWillAppear()
        {
            string formatString = LocalizationManager.GetTranslation("Invite_Friends_From_Social_Network_Format");
            // The network enum names double as translation keys for the button text, and both
            // names are formatted into one shared pattern.
            string fbString = LocalizationManager.GetTranslation(SocialNetworkType.Facebook.ToString());
            string vkString = LocalizationManager.GetTranslation(SocialNetworkType.VKontakte.ToString());
            fbButtonLabel.text = string.Format(formatString, fbString);
            vkButtonLabel.text = string.Format(formatString, vkString);
            title.text = LocalizationManager.GetTranslation("Invite_Friends_Label");
            noFriendsLabel.text = LocalizationManager.GetTranslation("Invite_Friends_Empty_List");

            selectSocialNetworksArea.SetActive(!showWithSelectedNetwork);
            friendsArea.SetActive(showWithSelectedNetwork);

            base.ViewWillAppear();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            if(showWithSelectedNetwork)
            {
                SetSocialNetwork(selectedSocialNetwork);
                showWithSelectedNetwork = false;
            }
        }

        public override void ViewDidDisappear()
        {
            ResetSocialNetwork();
            // The keys are copied to a list first because RemoveFriendView removes entries from
            // the dictionary.
            List<ISocialProfile> friends = friendViews.Keys.ToList();
            for (int i = 0; i < friends.Count; ++i)
            {
                RemoveFriendView(friends[i]);
            }

            friendViews.Clear();
            base.ViewDidDisappear();
        }

        public void OnSelectVKBtn()
        {
            SetSocialNetwork(SocialNetworkType.VKontakte);
        }

        public void OnSelectFBBtn()
        {
            SetSocialNetwork(SocialNetworkType.Facebook);
        }

        void SetSocialNetwork(SocialNetworkType networkType)
        {
            selectedSocialNetwork = networkType;
            selectSocialNetworksArea.SetActive(false);
            friendsArea.SetActive(true);
            // Creating the list here ensures the indexer in OnFriendInvited finds an entry for the
            // selected network.
            if(!invitedFriendsIds.ContainsKey(networkType))
            {
                invitedFriendsIds.Add(networkType, new List<string>());
            }
            LoadFriends();
        }

        void ResetSocialNetwork()
        {
            selectSocialNetworksArea.SetActive(true);
            friendsArea.SetActive(false);
        }

        void LoadFriends()
        {
            if(loadingViewController != null)
            {
                loadingViewController.StartLoading();
            }

            inviteAward = RemoteConfigService.GetJsonObject("InviteFriendAward", inviteAward, null);

            SocialNetwork.GetFriendsToInvite((state, friendList) =>
            {
                // On failure no views are added and the network choice is shown again; the loading
                // indicator is finished in both cases.
                if(!state.IsSuccessful)
                {
                    ResetSocialNetwork();
                }
                else
                {
                    List<string> invitedIds = new List<string>();
                    invitedFriendsIds.TryGetValue(selectedSocialNetwork, out invitedIds);
                    // The empty label is shown only here and hidden only when a view is added. If
                    // every returned friend was already invited, it keeps its earlier state.
                    if(friendList.Count == 0)
                    {
                        noFriendsTitleView.SetActive(true);
                    }
                    foreach (var friend in friendList)
                    {
                        if(!invitedIds.Contains(friend.Id))
                        {
                            noFriendsTitleView.SetActive(false);
                            InviteFriendView viewInstance = Instantiate(inviteFriendViewPrefab);
                            Transform viewTransform = viewInstance.transform;
                            // SetParent keeps world scale by default, so the local scale is reset
                            // to one after reparenting.
                            viewTransform.SetParent(contentView);
                            viewTransform.localScale = Vector3.one;
                            viewInstance.Setup(friend, inviteAward);
                            viewInstance.onFriendInvited += OnFriendInvited;

                            friendViews.Add(friend, viewInstance);
                        }
                    }
                }
                if (loadingViewController != null)
                {
                    loadingViewController.FinishLoading();
                }
            });
        }

        string InviteFriendMessage
        {
            get
            {
                string message = string.Empty;
                string termName = "InviteFriendRequest_Message";
                I2.Loc.LocalizationManager.TryGetTermTranslation(termName, out message);
                return message;
            }
        }

        void OnFriendInvited (ISocialProfile friend)
        {
            // The view is fetched now and captured by the callback. Unity's overloaded equality
            // makes a destroyed view compare equal to null, and the checks below depend on that.
            InviteFriendView friendView = friendViews[friend];
            friendView.SetLoadingState();
            SocialNetwork.InviteFriend(friend, InviteFriendMessage, (state) =>
            {
                // The view is gone when the screen was left before the reply; the invite still counts.
                if(state.IsSuccessful)
                {
                    if(friendView != null)
                    {
                        friendView.SetInvitedState();
                    }
                    // The id is filed under the network selected when the reply arrives, not
                    // necessarily the one the invite was sent on.
                    invitedFriendsIds[selectedSocialNetwork].Add(friend.Id);
                    DataService.Deposit(inviteAward);
                    // The deposit always happens on success; only a positive amount is logged as a
                    // reward.
                    if(inviteAward.Amount > 0)
                    {
                        ExternalAnalytics.LogItemFriendInviteReward(inviteAward);
                    }
                    ExternalAnalytics.LogInviteFriend(selectedSocialNetwork, friend.Id);
                    if(inviteAwardSfx != null && audioSource != null)
                    {
                        audioSource.PlayOneShot(inviteAwardSfx);
                    }
                }
                else if(friendView != null)
                {
                    friendView.SetErrorState();
                }
            });
        }

        void RemoveFriendView(ISocialProfile friend)
        {
            InviteFriendView view = friendViews[friend];
            view.onFriendInvited -= OnFriendInvited;
            friendViews.Remove(friend);
            Destroy(view.gameObject);

            // Shows the empty label once the last view is removed.
            noFriendsTitleView.SetActive(friendViews.Count == 0);
        }
    }
}
