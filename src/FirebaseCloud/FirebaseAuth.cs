using System;
using System.Collections.Generic;
using RalmeNex.Social;
using Firebase.Auth;

namespace RalmeNex.FirebaseCloud {
    public class FirebaseAuth: IAuthDelegate {
        private static FirebaseAuth _instance;
        /// <summary>
        /// Instance is cached, so if Firebase is not ready on first access, auth stays null for
        /// this object's life and both handlers return without acting.
        /// </summary>
        private FirebaseAuth() {
            if (RalmeNex.FirebaseUtils.FirebaseAppInitializer.IsInitialized) {
                auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
                auth.StateChanged += AuthStateChanged;
                // Runs the handler once by hand to pick up a user who was signed in before the
                // handler was attached.
                AuthStateChanged(this, null);
            }
        }
        public static FirebaseAuth Instance {
	        get {
                if (_instance == null) {
                    _instance = new FirebaseAuth();
                }
		        return _instance;
	        }
        }
        public void GetUser(Action<Firebase.Auth.FirebaseUser> callback) {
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
            // and cleared to null on sign-out.
            if (auth.CurrentUser != User) {
                bool signedIn = User != auth.CurrentUser && auth.CurrentUser != null;
                if (!signedIn && User != null) {
                    User = null;
                }

                if (signedIn) {
                    User = auth.CurrentUser;
                }
            }
        }
        
        public void OnLoggedIn(ISocialNetwork network) {
            if (auth == null) { return; }
            // The token is always wrapped as a Facebook credential, whatever network is passed.
            var signInCredential = FacebookAuthProvider.GetCredential(network.AccessToken);
            // Not awaited. User is updated later through StateChanged.
            auth.SignInWithCredentialAsync(signInCredential);
        }

        public void OnLogout(ISocialNetwork network) {
            if (auth != null) {
                auth.SignOut();
            }
        }
    }
}
