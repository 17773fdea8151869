/*
 * Reports whether Firebase dependencies are available, using a lazily created private instance
 * that checks them on the first read of IsInitialized. If they are unavailable, it starts an
 * asynchronous fix and rechecks when that finishes, so a later read can return true.
 */
using Firebase;

namespace RalmeNex.FirebaseUtils {
    public class FirebaseAppInitializer {
        private static FirebaseAppInitializer _instance;
        
        private Firebase.DependencyStatus _dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

        public FirebaseAppInitializer() {
            _dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
            if (_dependencyStatus != Firebase.DependencyStatus.Available) {
                // IsInitialized stays false at least until this continuation stores the new
                // status.
                Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                    _dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                });
            }
        }
        private static FirebaseAppInitializer Instance {
	        get {
                if (_instance == null){
                    _instance = new FirebaseAppInitializer();
                }
		        return _instance;
	        }
        }
        public static bool IsInitialized {
            get {
                return Instance._dependencyStatus == Firebase.DependencyStatus.Available;
            }
        }
    }
}
