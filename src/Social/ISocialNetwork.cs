/*
 * Abstraction over social networks, covering the supported network types, a delegate told about
 * login and logout, and the network interface itself. Network operations report a
 * SocialNetworkRequestState through callbacks, some together with a profile or a list of friends.
 * The current profile and access token are exposed as read-only properties. Auth delegates are
 * added and removed through explicit register and unregister calls.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.Social
{
	public enum SocialNetworkType
	{
		Facebook, VKontakte
	}

	public interface IAuthDelegate
	{
		void OnLoggedIn(ISocialNetwork network);
		void OnLogout(ISocialNetwork network);
	}

	public interface ISocialNetwork {

		ISocialProfile UserProfile { get; }
		string AccessToken { get; }

		void SilentLogin(Action<SocialNetworkRequestState> callback);
		void Logout();

		void GetUserProfile(Action<SocialNetworkRequestState, ISocialProfile> callback);
		void GetFriendsToInvite(Action<SocialNetworkRequestState, List<ISocialProfile>> callback);
		void InviteFriend(ISocialProfile friend, string message, Action<SocialNetworkRequestState> callback);
		void JoinCommunity(string id, Action<SocialNetworkRequestState> callback);
		void Repost(string objectId, string message, Action<SocialNetworkRequestState> callback);

		void RegisterAuthDelegate(IAuthDelegate authDelegate);
		void UnregisterAuthDelegate(IAuthDelegate authDelegate);

	}
}
