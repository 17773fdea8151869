/*
 * Wraps a SignInClient so that SilentLogin, the profile and friends requests and the invite,
 * community and repost calls all pass through one LogIn step. LogIn is the only place that sets
 * UserProfile and tells delegates of a login. Request runs an SDK call only after LogIn succeeds,
 * and ToState turns SDK replies into Complete, Cancelled or Failed. Subclasses supply MakeProfile
 * to turn the SDK's user data into a profile.
 */
using System;
using System.Collections.Generic;
using SignIn;

namespace RalmeNex.Social
{
	/// <summary>
	/// A network reached through its sign-in SDK. Requests that need a session log in first
	/// (asking the player) and report that login's failure as their own. Auth delegates hear of
	/// every login and logout; UserProfile is the signed-in user, null while logged out.
	/// </summary>
	public abstract class SocialNetworkBase : ISocialNetwork
	{
		private readonly SignInClient client;
		/// <summary>
		/// Copied with ToArray before each notification, so a delegate may register or unregister
		/// inside OnLoggedIn or OnLogout without breaking the loop.
		/// </summary>
		private readonly List<IAuthDelegate> authDelegates = new List<IAuthDelegate>();

		protected SocialNetworkBase(SignInClient client)
		{
			this.client = client;
		}

		public ISocialProfile UserProfile { get; private set; }

		public string AccessToken
		{
			get { return client.AccessToken; }
		}

		/// <summary>
		/// Makes a profile from the user data the SDK returns.
		/// </summary>
		protected abstract SocialProfile MakeProfile(Dictionary<string, object> user);

		public void SilentLogin(Action<SocialNetworkRequestState> callback)
		{
			LogIn(true, callback);
		}

		public void Logout()
		{
			// While logged out, Logout does nothing: the SDK is not called and delegates hear
			// nothing.
			if (UserProfile == null)
			{
				return;
			}
			client.LogOut();
			// Cleared before delegates run, so OnLogout already sees the network as logged out.
			UserProfile = null;
			foreach (IAuthDelegate authDelegate in authDelegates.ToArray())
			{
				authDelegate.OnLogout(this);
			}
		}

		public void GetUserProfile(Action<SocialNetworkRequestState, ISocialProfile> callback)
		{
			LogIn(false, state =>
			{
				if (callback != null)
				{
					callback(state, UserProfile);
				}
			});
		}

		public void GetFriendsToInvite(Action<SocialNetworkRequestState, List<ISocialProfile>> callback)
		{
			LogIn(false, state =>
			{
				var friends = new List<ISocialProfile>();
				if (state.IsSuccessful)
				{
					// Friends are fetched only after a successful login. A null list turns success
					// into Failed, and the callback still gets an empty list rather than null, as
					// it does after a failed login.
					List<Dictionary<string, object>> users = client.GetInvitableFriends();
					if (users == null)
					{
						state = new SocialNetworkRequestState(SocialNetworkRequestState.RequestState.Failed, "No friends list");
					}
					else
					{
						foreach (Dictionary<string, object> user in users)
						{
							friends.Add(MakeProfile(user));
						}
					}
				}
				if (callback != null)
				{
					callback(state, friends);
				}
			});
		}

		public void InviteFriend(ISocialProfile friend, string message, Action<SocialNetworkRequestState> callback)
		{
			Request(() => client.Invite(friend.Id, message), callback);
		}

		public void JoinCommunity(string id, Action<SocialNetworkRequestState> callback)
		{
			Request(() => client.JoinCommunity(id), callback);
		}

		public void Repost(string objectId, string message, Action<SocialNetworkRequestState> callback)
		{
			Request(() => client.Repost(objectId, message), callback);
		}

		public void RegisterAuthDelegate(IAuthDelegate authDelegate)
		{
			if (authDelegate != null && !authDelegates.Contains(authDelegate))
			{
				authDelegates.Add(authDelegate);
			}
		}

		public void UnregisterAuthDelegate(IAuthDelegate authDelegate)
		{
			authDelegates.Remove(authDelegate);
		}

		/// <summary>
		/// Already logged in: Complete at once, and delegates are not told again.
		/// </summary>
		private void LogIn(bool silent, Action<SocialNetworkRequestState> callback)
		{
			SocialNetworkRequestState state;
			if (UserProfile != null)
			{
				state = new SocialNetworkRequestState(SocialNetworkRequestState.RequestState.Complete);
			}
			else
			{
				state = ToState(client.LogIn(silent));
				if (state.IsSuccessful)
				{
					Dictionary<string, object> user = client.GetUser();
					if (user == null)
					{
						// A login whose user data can't be read is undone, so UserProfile stays
						// null and the next request calls client.LogIn again.
						client.LogOut();
						state = new SocialNetworkRequestState(SocialNetworkRequestState.RequestState.Failed, "No user profile");
					}
					else
					{
						UserProfile = MakeProfile(user);
						foreach (IAuthDelegate authDelegate in authDelegates.ToArray())
						{
							authDelegate.OnLoggedIn(this);
						}
					}
				}
			}
			if (callback != null)
			{
				callback(state);
			}
		}

		private void Request(Func<SignInReply> request, Action<SocialNetworkRequestState> callback)
		{
			LogIn(false, state =>
			{
				if (state.IsSuccessful)
				{
					// The call's own reply replaces the login's Complete state. A failed login
					// skips the call and passes its own state on.
					state = ToState(request());
				}
				if (callback != null)
				{
					callback(state);
				}
			});
		}

		private static SocialNetworkRequestState ToState(SignInReply reply)
		{
			switch (reply.Status)
			{
				case SignInStatus.Done:
					return new SocialNetworkRequestState(SocialNetworkRequestState.RequestState.Complete);
				case SignInStatus.Cancelled:
					return new SocialNetworkRequestState(SocialNetworkRequestState.RequestState.Cancelled, reply.Error);
				// Any status other than Done or Cancelled counts as Failed and carries the reply's
				// error text.
				default:
					return new SocialNetworkRequestState(SocialNetworkRequestState.RequestState.Failed, reply.Error);
			}
		}
	}
}
