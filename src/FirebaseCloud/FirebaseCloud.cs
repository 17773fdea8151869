/*
 * Lazily creates one instance that checks Firebase dependencies, starts an asynchronous fix when
 * they are unavailable, and logs if they still are not available afterwards. UpdateOnlineState
 * connects the default database at most once per ONLINE_SYNC_INTERVAL minutes and disconnects it
 * on calls in between.
 */
using UnityEngine;
using System;
using Firebase;
using Firebase.Database;

namespace RalmeNex.FirebaseCloud {
    public class FirebaseCloud {
        private const int ONLINE_SYNC_INTERVAL = 1;

        private static FirebaseCloud _instance;
        private DependencyStatus _dependencyStatus = DependencyStatus.UnavailableOther;
        /// <summary>
        /// Starting at MinValue makes the first UpdateOnlineState call go online.
        /// </summary>
        private DateTime offlineTill = DateTime.MinValue;

        private FirebaseCloud() {
            _dependencyStatus = FirebaseApp.CheckDependencies();
            if (_dependencyStatus != DependencyStatus.Available) {
                FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                    _dependencyStatus = FirebaseApp.CheckDependencies();
                    if (_dependencyStatus == DependencyStatus.Available) {
                        InitializeFirebase();
                    } else {
                        Debug.LogError(
                            "Could not resolve all Firebase dependencies: " + _dependencyStatus);
                    }
                });
            } else {
                InitializeFirebase();
            }
        }

        public static FirebaseCloud Instance {
	        get {
                if (_instance == null){
                    _instance = new FirebaseCloud();
                }
		        return _instance;
	        }
        }

        private void InitializeFirebase() {
        }

        public void UpdateOnlineState() {
            // Example: a call at time t goes online and sets offlineTill to t+1 min, a call at
            // t+30 s goes offline, and a call at t+65 s goes online again.
            if (DateTime.UtcNow.CompareTo(offlineTill) >= 0) {
                FirebaseDatabase.DefaultInstance.GoOnline();
                offlineTill = DateTime.UtcNow.AddMinutes(ONLINE_SYNC_INTERVAL);
            } else {
                FirebaseDatabase.DefaultInstance.GoOffline();
            }
        }
    }
}
