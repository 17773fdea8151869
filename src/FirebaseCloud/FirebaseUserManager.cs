using System;
using RalmeNex.Social;
using Firebase.Auth;

namespace RalmeNex.FirebaseCloud {
    public class FirebaseUserManager: IAuthDelegate {
        private static FirebaseUserManager _instance;
        private Firebase.Auth.FirebaseAuth auth;

        /// <summary>
        /// auth is set only if Firebase was ready when Instance was first read. Both handlers use
        /// auth without a null check, so they must not run before that.
        /// </summary>
        private FirebaseUserManager() {
            if (RalmeNex.FirebaseUtils.FirebaseAppInitializer.IsInitialized) {
                auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
            }
        }
        public static FirebaseUserManager Instance
        {
	        get {
                if (_instance == null) {
                    _instance = new FirebaseUserManager();
                }
		        return _instance;
	        }
        }

        public void OnLoggedIn(ISocialNetwork network) {
            var credential = FacebookAuthProvider.GetCredential(network.AccessToken);
            // With no current user, sign in directly. Otherwise the Facebook credential is linked
            // to the existing account, such as the anonymous one from logout, so it keeps its
            // UserId.
            if (auth.CurrentUser == null) {
                auth.SignInWithCredentialAsync(credential);
            } else {
                auth.CurrentUser.LinkWithCredentialAsync(credential).ContinueWith(task => {
                    if (task.IsCanceled) {
                        UnityEngine.Debug.LogError("LinkWithCredentialAsync was canceled.");
                        return;
                    }
                    // Cancel and fault are ruled out first because reading Result on such a task
                    // throws.
                    if (task.IsFaulted) {
                        UnityEngine.Debug.LogError("LinkWithCredentialAsync encountered an error: " + task.Exception);
                        return;
                    }

                    var newUser = task.Result;
                    UnityEngine.Debug.LogFormat("Credentials successfully linked to Firebase user: {0} ({1})",
                        newUser.DisplayName, newUser.UserId);
                });
            }
        }

        public void OnLogout(ISocialNetwork network) {
            // Logout does not sign out. It starts a new anonymous session, so the next login takes
            // the linking path.
            auth.SignInAnonymouslyAsync();
        }
    }
}
