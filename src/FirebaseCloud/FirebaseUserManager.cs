using System;
using RalmeNex.Social;
using Firebase.Auth;

namespace RalmeNex.FirebaseCloud {
    public class FirebaseUserManager: IAuthDelegate {
        private static FirebaseUserManager _instance;
        private Firebase.Auth.FirebaseAuth auth;

        /// <summary>
        /// auth is taken once Firebase is ready: when Instance is first read, or else when a
        /// handler runs; until then both handlers return without acting.
        /// </summary>
        private FirebaseUserManager() {
            Attach();
        }
        private bool Attach() {
            if (auth == null && RalmeNex.FirebaseUtils.FirebaseAppInitializer.IsInitialized) {
                auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
            }
            return auth != null;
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
            if (!Attach()) { return; }
            var credential = FacebookAuthProvider.GetCredential(network.AccessToken);
            // With no current user, sign in directly. Otherwise the Facebook credential is linked
            // to the existing account, such as the anonymous one from logout, so it keeps its
            // UserId. A failed sign-in is logged.
            if (auth.CurrentUser == null) {
                auth.SignInWithCredentialAsync(credential).ContinueWith(task => {
                    if (task.IsFaulted) {
                        UnityEngine.Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
                    }
                });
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
            if (!Attach()) { return; }
            auth.SignInAnonymouslyAsync();
        }
    }
}
