/*
 * Shows a panel of in-game friends gathered from two social networks. Init activates the panel and
 * starts loading: the loading view is shown, VKontakte is queried, then on its callback Facebook
 * is queried, and only inside the Facebook callback are the friend count written and the loading
 * view hidden. Terminate hides the panel and destroys every view held in friendViews, which is
 * keyed by profile.
 */
using UnityEngine;
using RalmeNex.Social;
using System;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

public class AppFriendsListController : MonoBehaviour
{    
    public Text appFriendsCountLabel;
    public Transform contentView;
    public AppFriendView inviteFriendViewPrefab;
    public GameObject loadingView;
    public Dictionary<ISocialProfile, AppFriendView> friendViews = new Dictionary<ISocialProfile, AppFriendView>(); 

    public void Init()
    {
        gameObject.SetActive(true);
        LoadFriends();
    }

    public void Terminate()
    {
        gameObject.SetActive(false);

        // The dictionary is only cleared after this loop, so iterating its keys while destroying
        // their views does not modify it mid-loop.
        foreach(var key in friendViews.Keys)
        {
            Destroy(friendViews[key].gameObject);
        }

        friendViews.Clear();
    }

    void LoadFriends()
    {
        loadingView.SetActive(true);
        // Both callbacks ignore their error string. The count shown is simply friendViews.Count at
        // the moment the Facebook callback runs.
        LoadFriendsFromNetwork(SocialNetworkType.VKontakte, (string vkerror) => {
            LoadFriendsFromNetwork(SocialNetworkType.Facebook, (string fbError) => {
                ShowFriendsCount(friendViews.Count);
                loadingView.SetActive(false);
            });
        });
    }

    void LoadFriendsFromNetwork(SocialNetworkType networkType, Action<string> callback)
    {
        var network = SocialNetworks.GetSocialNetworkByType(networkType);
        var errorString = string.Empty;
        if (network.UserProfile == null)
        {
            if (callback != null) 
            {
                callback("not logged in");
            }
            return;
        }
    }

    void ShowFriendsCount(int count)
    {
        // Formats the friend count into a fixed label template, for example 3 yields the template
        // followed by 3.
        appFriendsCountLabel.text = string.Format("Друзей в игре: {0}", count);
    }
}
