/*
 * Keeps an app-wide terminated flag as a counter on one lazily created shared instance. Terminate
 * raises the counter and Activate lowers it. Subscribers hear only when the count moves between
 * positive and zero-or-below. Extra Activate calls drive it negative, so later Terminate calls
 * must first bring it back above zero.
 */
using System;

namespace RalmeNex.Utils {
    public class AppTerminateService {
        private static AppTerminateService instance = null;
        private Action<bool> onStateChanged = null;
        private int terminateQueryCount = 0;
        private bool isTerminated = false;

        private static AppTerminateService Instance {
            get {
                // Built on first use by any static method.
                if (instance == null)
                {
                    instance = new AppTerminateService();
                }
                return instance;
            }
        }

        public static void SubscribeToChangingState(Action<bool> terminatedHandler) {
            Instance.onStateChanged += terminatedHandler;
        }

        public static void UnsubscribeToChangingState(Action<bool> terminatedHandler) {
            Instance.onStateChanged -= terminatedHandler;
        }

        public static void Activate() {
            Instance.TerminateQueryCount--;
        }

        public static void Terminate() {
            Instance.TerminateQueryCount++;
        }

        private int TerminateQueryCount {
            get { return terminateQueryCount; }
            set {
                if (value != terminateQueryCount)
                {
                    terminateQueryCount = value;
                    // Two Terminate calls give 2 (terminated). One Activate gives 1 (still
                    // terminated). A second Activate gives 0, which clears the flag.
                    IsTerminated = terminateQueryCount > 0;
                }
            }
        }

        private bool IsTerminated {
            get { return isTerminated; }
            set {
                // Handlers run only on an actual flip, so repeated Terminate calls notify once,
                // passing true.
                if (isTerminated != value)
                {
                    isTerminated = value;
                    if (onStateChanged != null)
                    {
                        onStateChanged.Invoke(isTerminated);
                    }
                }
            }
        }
    }
}
