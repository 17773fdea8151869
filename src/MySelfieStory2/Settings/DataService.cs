/*
 * Keeps the app's on/off settings and a review-prompt counter in one process-wide object, stored
 * as a single JSON string in PlayerPrefs. Static members reach it through the lazily created
 * Instance, whose Data is loaded from PlayerPrefs on first access. Each setter writes only on a
 * real change, saves the whole record, then fires that setting's callbacks. Reading CanShowReview
 * itself advances and saves the counter.
 */
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Settings
{
    public class DataService
    {
        const string SETTINGS_DATA_PLAYERPREFS_KEY = "Settings";
        const int SKIP_REVIEW_COUNT = 12;
        const int FIRST_SKIP_REVIEW_COUNT = 5;

        /// <summary>
        /// Created on first use by Instance and never reset, so all static members share it for the
        /// life of the process.
        /// </summary>
        static DataService instance;

        Action<bool> onSwitchSound;
        Action<bool> onSwitchMusic;
        Action<bool> onSwitchNotifications;

        SettingsData data;

        /// <summary>
        /// Delegates combine, so subscribing the same action twice calls it twice per change; each
        /// unsubscribe removes one copy.
        /// </summary>
        public static void SubscribeForSound(Action<bool> action)
        {
            Instance.onSwitchSound += action;
        }

        public static void SubscribeForMusic(Action<bool> action)
        {
            Instance.onSwitchMusic += action;
        }

        public static void SubscribeForNotifications(Action<bool> action)
        {
            Instance.onSwitchNotifications += action;
        }

        public static void UnsubscribeForSound(Action<bool> action)
        {
            Instance.onSwitchSound -= action;
        }

        public static void UnsubscribeForMusic(Action<bool> action)
        {
            Instance.onSwitchMusic -= action;
        }

        public static void UnsubscribeForNotifications(Action<bool> action)
        {
            Instance.onSwitchNotifications -= action;
        }

        public static bool IsMusicOn
        {
            get
            {
                // Stored as an int; any value other than 1 reads as off.
                return Instance.Data.musicOn == 1;
            }
            set
            {
                var val = value ? 1 : 0;

                // Skips both the save and the callbacks when the value is unchanged. Saving before
                // notifying keeps the new value persisted even if a listener throws.
                if (Instance.Data.musicOn != val)
                {
                    Instance.Data.musicOn = val;

                    Instance.SaveDataToPrefs();
                    Instance.NotifySwitchMusic(value);
                }
            }
        }

        public static bool IsSoundOn
        {
            get
            {
                return Instance.Data.soundsOn == 1;
            }
            set
            {
                var val = value ? 1 : 0;

                if (Instance.Data.soundsOn != val)
                {
                    Instance.Data.soundsOn = val;

                    Instance.SaveDataToPrefs();
                    Instance.NotifySwitchSound(value);
                }
            }
        }

        public static bool IsNotificationsOn
        {
            get
            {
                return Instance.Data.notificationsOn == 1;
            }
            set
            {
                var val = value ? 1 : 0;

                if (Instance.Data.notificationsOn != val)
                {
                    Instance.Data.notificationsOn = val;

                    Instance.SaveDataToPrefs();
                    Instance.NotifySwitchNotifications(value);
                }
            }
        }

        /// <summary>
        /// Unlike the other flags, this one is saved without firing any callback.
        /// </summary>
        public static bool IsRegisteredForNotifications
        {
            get
            {
                return Instance.Data.notificationsRegistered == 1;
            }
            set
            {
                var val = value ? 1 : 0;

                if (Instance.Data.notificationsRegistered != val)
                {
                    Instance.Data.notificationsRegistered = val;

                    Instance.SaveDataToPrefs();
                }
            }
        }

        /// <summary>
        /// Every read counts one skip and saves, so read it only when a prompt could actually be
        /// shown. From a fresh record at 7, reads give 8 through 12 (false), and the sixth read
        /// resets to 0 and returns true. After that, every 13th read returns true.
        /// </summary>
        public static bool CanShowReview
        {
            get
            {
                if (Instance.Data.skippedReviewCount >= SKIP_REVIEW_COUNT)
                {
                    Instance.Data.skippedReviewCount = 0;
                }
                else
                {
                    Instance.Data.skippedReviewCount += 1;
                }

                Instance.SaveDataToPrefs();

                return Instance.Data.skippedReviewCount == 0;
            }
        }

        static DataService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataService();
                }

                return instance;
            }
        }

        SettingsData Data
        {
            get
            {
                if (data == null)
                {
                    data = LoadDataFromPrefs();
                }

                return data;
            }
        }

        void NotifySwitchSound(bool isOn)
        {
            // With no subscribers the delegate is null, and invoking it would throw.
            if (onSwitchSound != null)
            {
                onSwitchSound(isOn);
            }
        }

        void NotifySwitchMusic(bool isOn)
        {
            if (onSwitchMusic != null)
            {
                onSwitchMusic(isOn);
            }
        }

        void NotifySwitchNotifications(bool isOn)
        {
            if (onSwitchNotifications != null)
            {
                onSwitchNotifications(isOn);
            }
        }

        SettingsData LoadDataFromPrefs()
        {
            // GetString yields an empty string when the key is absent, which selects the
            // fresh-record branch.
            var str = PlayerPrefs.GetString(SETTINGS_DATA_PLAYERPREFS_KEY);

            if (!string.IsNullOrEmpty(str))
            {
                return JsonUtility.FromJson<SettingsData>(str);
            }
            else
            {
                // Starting at 7 brings the first prompt after 6 reads instead of the later 13-read
                // cycle.
                return new SettingsData
                {
                    skippedReviewCount = 7
                };
            }
        }

        void SaveDataToPrefs()
        {
            var dataJson = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(SETTINGS_DATA_PLAYERPREFS_KEY, dataJson);
            // Flushes PlayerPrefs to storage now rather than waiting for the app to quit.
            PlayerPrefs.Save();
        }
    }
}
