// Stand-in for Firebase Auth (Firebase.Auth): signs in locally, one user per sign-in with a generated id.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
	public class Credential
	{
		internal Credential(string provider)
		{
			Provider = provider;
		}

		internal string Provider { get; private set; }
	}

	public static class FacebookAuthProvider
	{
		/// <summary>
		/// The access token is ignored, so any token, even an empty one, gives a credential that
		/// signs in.
		/// </summary>
		public static Credential GetCredential(string accessToken)
		{
			return new Credential("facebook.com");
		}
	}

	public class FirebaseUser
	{
		internal FirebaseUser()
		{
			UserId = Guid.NewGuid().ToString("N");
			DisplayName = string.Empty;
		}

		public string UserId { get; private set; }
		public string DisplayName { get; private set; }

		/// <summary>Links the credential to this account; the account keeps its UserId.</summary>
		public Task<FirebaseUser> LinkWithCredentialAsync(Credential credential)
		{
			if (credential == null)
			{
				return Task.FromException<FirebaseUser>(new ArgumentNullException("credential"));
			}
			return Task.FromResult(this);
		}
	}

	public class FirebaseAuth
	{
		private static FirebaseAuth defaultInstance;

		public static FirebaseAuth DefaultInstance
		{
			get
			{
				if (defaultInstance == null)
				{
					defaultInstance = new FirebaseAuth();
				}
				return defaultInstance;
			}
		}

		public event EventHandler StateChanged;

		public FirebaseUser CurrentUser { get; private set; }

		public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
		{
			if (credential == null)
			{
				return Task.FromException<FirebaseUser>(new ArgumentNullException("credential"));
			}
			Console.WriteLine("Firebase Auth signed in with " + credential.Provider);
			// Each sign-in makes a new user with a fresh id, unlike Firebase Auth, where the same
			// Facebook account keeps one uid.
			return Task.FromResult(SetUser(new FirebaseUser()));
		}

		public Task<FirebaseUser> SignInAnonymouslyAsync()
		{
			return Task.FromResult(SetUser(new FirebaseUser()));
		}

		public void SignOut()
		{
			Console.WriteLine("Firebase Auth signed out");
			SetUser(null);
		}

		private FirebaseUser SetUser(FirebaseUser user)
		{
			bool changed = CurrentUser != user;
			CurrentUser = user;
			EventHandler handler = StateChanged;
			if (changed && handler != null)
			{
				handler(this, EventArgs.Empty);
			}
			return user;
		}
	}
}
