// Stand-in for the Facebook and VK sign-in SDKs: the signed-in account and its friends come from a local JSON file (MSS_SOCIAL_ACCOUNTS); invites, reposts and joins are printed.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignIn
{
	public enum SignInStatus
	{
		Done, Cancelled, Failed
	}

	public class SignInReply
	{
		internal SignInReply(SignInStatus status, string error = null)
		{
			Status = status;
			Error = error;
		}

		public SignInStatus Status { get; private set; }
		public string Error { get; private set; }
	}

	/// <summary>
	/// One client per network. The file named by MSS_SOCIAL_ACCOUNTS holds an entry per network
	/// ("facebook", "vkontakte"): {"id","first_name","last_name","picture" (image path or URL),
	/// "token","friends":[{same fields, "installed": true when the friend plays}]}.
	/// Without the file or the entry every login is cancelled. The device keeps the session, so a
	/// silent login succeeds until LogOut; an interactive login always asks the file again.
	/// Users come back in each SDK's shape (see User). Everything answers at once.
	/// </summary>
	public sealed class SignInClient
	{
		private const string AccountsVariable = "MSS_SOCIAL_ACCOUNTS";

		public static readonly SignInClient Facebook = new SignInClient("facebook");
		public static readonly SignInClient VKontakte = new SignInClient("vkontakte");

		private bool loggedOut;

		private SignInClient(string network)
		{
			Network = network;
		}

		public string Network { get; private set; }
		public string AccessToken { get; private set; }

		public bool IsLoggedIn
		{
			get { return AccessToken != null; }
		}

		public SignInReply LogIn(bool silent)
		{
			JObject account;
			SignInReply reply = ReadAccount(out account);
			if (reply != null)
			{
				return reply;
			}
			if (silent && loggedOut)
			{
				return new SignInReply(SignInStatus.Cancelled, "No session");
			}
			string token = (string)account["token"];
			AccessToken = string.IsNullOrEmpty(token) ? Network + "-token-" + (string)account["id"] : token;
			loggedOut = false;
			return new SignInReply(SignInStatus.Done);
		}

		public void LogOut()
		{
			AccessToken = null;
			loggedOut = true;
		}

		/// <summary>The signed-in user, or null when not logged in.</summary>
		public Dictionary<string, object> GetUser()
		{
			JObject account;
			if (!IsLoggedIn || ReadAccount(out account) != null)
			{
				return null;
			}
			return User(account);
		}

		/// <summary>Friends who do not play yet; null when not logged in.</summary>
		public List<Dictionary<string, object>> GetInvitableFriends()
		{
			JObject account;
			if (!IsLoggedIn || ReadAccount(out account) != null)
			{
				return null;
			}
			var friends = new List<Dictionary<string, object>>();
			foreach (JObject friend in Friends(account))
			{
				if ((bool?)friend["installed"] != true)
				{
					friends.Add(User(friend));
				}
			}
			return friends;
		}

		public SignInReply Invite(string friendId, string message)
		{
			JObject account;
			SignInReply reply = CheckSession(out account);
			if (reply != null)
			{
				return reply;
			}
			bool known = false;
			foreach (JObject friend in Friends(account))
			{
				known |= (string)friend["id"] == friendId;
			}
			if (!known)
			{
				return new SignInReply(SignInStatus.Failed, "Unknown friend " + friendId);
			}
			Console.WriteLine(Network + " invite to " + friendId + ": " + message);
			return new SignInReply(SignInStatus.Done);
		}

		public SignInReply Repost(string objectId, string message)
		{
			JObject account;
			SignInReply reply = CheckSession(out account);
			if (reply != null)
			{
				return reply;
			}
			Console.WriteLine(Network + " repost of " + objectId + ": " + message);
			return new SignInReply(SignInStatus.Done);
		}

		public SignInReply JoinCommunity(string communityId)
		{
			JObject account;
			SignInReply reply = CheckSession(out account);
			if (reply != null)
			{
				return reply;
			}
			Console.WriteLine(Network + " joined community " + communityId);
			return new SignInReply(SignInStatus.Done);
		}

		private SignInReply CheckSession(out JObject account)
		{
			account = null;
			if (!IsLoggedIn)
			{
				return new SignInReply(SignInStatus.Failed, "Not logged in");
			}
			return ReadAccount(out account);
		}

		/// <summary>Null when the account was read; otherwise why there is none.</summary>
		private SignInReply ReadAccount(out JObject account)
		{
			account = null;
			string path = Environment.GetEnvironmentVariable(AccountsVariable);
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				return new SignInReply(SignInStatus.Cancelled, "No account");
			}
			try
			{
				account = JObject.Parse(File.ReadAllText(path))[Network] as JObject;
			}
			catch (JsonException e)
			{
				return new SignInReply(SignInStatus.Failed, e.Message);
			}
			return account == null ? new SignInReply(SignInStatus.Cancelled, "No account") : null;
		}

		private static IEnumerable<JObject> Friends(JObject account)
		{
			JArray friends = account["friends"] as JArray;
			if (friends == null)
			{
				yield break;
			}
			foreach (JToken friend in friends)
			{
				if (friend is JObject)
				{
					yield return (JObject)friend;
				}
			}
		}

		/// <summary>
		/// A user as this network's SDK gives it: Facebook graph fields (picture.data.url) or VK
		/// fields (photo_100).
		/// </summary>
		private Dictionary<string, object> User(JObject entry)
		{
			var user = new Dictionary<string, object>
			{
				{ "id", (string)entry["id"] ?? string.Empty },
				{ "first_name", (string)entry["first_name"] ?? string.Empty },
				{ "last_name", (string)entry["last_name"] ?? string.Empty }
			};
			string picture = (string)entry["picture"] ?? string.Empty;
			if (this == Facebook)
			{
				var data = new Dictionary<string, object> { { "url", picture } };
				user["picture"] = new Dictionary<string, object> { { "data", data } };
			}
			else
			{
				user["photo_100"] = picture;
			}
			return user;
		}
	}
}
