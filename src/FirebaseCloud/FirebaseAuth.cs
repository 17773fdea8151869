using System;
using System.Collections.Generic;
using RalmeNex.Social;
using Firebase.Auth;

namespace RalmeNex.FirebaseCloud {
    public class FirebaseAuth: IAuthDelegate {
        private static FirebaseAuth _instance;
        /// <summary>
        /// Instance is cached, so if Firebase is not ready on first access, auth is taken when a
        /// handler runs once it is; until then both handlers return without acting.
        /// </summary>
        private FirebaseAuth() {
            Attach();
        }
        private bool Attach() {
            if (auth == null && RalmeNex.FirebaseUtils.FirebaseAppInitializer.IsInitialized) {
                auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
                auth.StateChanged += AuthStateChanged;
                // Runs the handler once by hand to pick up a user who was signed in before the
                // handler was attached.
                AuthStateChanged(this, null);
            }
            return auth != null;
        }
        public static FirebaseAuth Instance {
	        get {
                if (_instance == null) {
                    _instance = new FirebaseAuth();
                }
		        return _instance;
	        }
        }
        /// <summary>
        /// Answers at once when a user is signed in; otherwise the callback waits for the next
        /// sign-in.
        /// </summary>
        public void GetUser(Action<Firebase.Auth.FirebaseUser> callback) {
            if (User != null) {
                callback(User);
                return;
            }
            getUsersQueue.Push(callback);
        }
        public Firebase.Auth.FirebaseUser User {
            get;
            private set;
        }

        private Firebase.Auth.FirebaseAuth auth;
        private Stack<Action<Firebase.Auth.FirebaseUser>> getUsersQueue = new Stack<Action<Firebase.Auth.FirebaseUser>>();
        private void AuthStateChanged(object sender, System.EventArgs eventArgs) {
            // User follows auth.CurrentUser by reference. It is set on sign-in or a user change,
            // which answers the waiting GetUser callbacks, and cleared to null on sign-out.
            if (auth.CurrentUser != User) {
                bool signedIn = User != auth.CurrentUser && auth.CurrentUser != null;
                if (!signedIn && User != null) {
                    User = null;
                }

                if (signedIn) {
                    User = auth.CurrentUser;
                    while (getUsersQueue.Count > 0) {
                        getUsersQueue.Pop()(User);
                    }
                }
            }
        }
        
        public void OnLoggedIn(ISocialNetwork network) {
            if (!Attach()) { return; }
            // The token is always wrapped as a Facebook credential, whatever network is passed.
            var signInCredential = FacebookAuthProvider.GetCredential(network.AccessToken);
            // Not awaited. User is updated later through StateChanged; a failure is logged.
            auth.SignInWithCredentialAsync(signInCredential).ContinueWith(task => {
                if (task.IsFaulted) {
                    UnityEngine.Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
                }
            });
        }

        public void OnLogout(ISocialNetwork network) {
            if (Attach()) {
                auth.SignOut();
            }
        }
    }
}
