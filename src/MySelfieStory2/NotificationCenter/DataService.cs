/*
 * Stores the list of in-app notifications and the time the user last refreshed them, serialized as
 * one JSON object under a PlayerPrefs key and loaded lazily on first access. Static helpers add
 * notifications tagged with a content type, count the unread ones, prune old entries and return
 * copies of the list, all through a single lazily created instance. Adding saves first, then tells
 * notification listeners, then sends the new unread count. Pruning saves only when an entry was
 * removed, and setting the refresh time always saves.
 */
using RalmeNex.RealTime;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    public class DataService
    {
        private const string DATA_PLAYERPREFS_KEY = "NotificationCenter";

        private static DataService instance;
        private System.Action<NotificationData> onNotificationAdded;
        private System.Action<int> onUnreadNotificationCountUpdated;

        private NotificationCenterData data;

        public DataService ()
        {

        }

        private static DataService Instance {
            get
            {
                if (instance == null)
                {
                    instance = new DataService();
                }
                return instance;
            }
        }

        public static void SubscribeForNotificationAdded (System.Action<NotificationData> action)
        {
            Instance.onNotificationAdded += action;
        }

        public static void UnsubscribeForNotificationAdded (System.Action<NotificationData> action)
        {
            Instance.onNotificationAdded -= action;
        }

        public static void SubscribeForUnreadNotificationCountUpdated (System.Action<int> action)
        {
            Instance.onUnreadNotificationCountUpdated += action;
        }

        public static void UnsubscribeForUnreadNotificationCountUpdated (System.Action<int> action)
        {
            Instance.onUnreadNotificationCountUpdated -= action;
        }

        public static int GetUnreadNotificationsCount ()
        {
            // An entry counts as unread only if its activation ticks are strictly after the
            // refresh time; with refreshTime 100 and entries at 50, 100 and 150 the result is 1.
            long refreshTime = Instance.Data.refreshTime;
            int count = 0;
            foreach (var notification in Instance.Data.notifications)
            {
                if (notification.activationTime > refreshTime)
                {
                    count++;
                }
            }

            return count;
        }

        public static void UpdateRefreshTime (DateTime dt)
        {
            // Only the Ticks are kept, and entries activated at or before dt stop counting as
            // unread.
            Instance.Data.refreshTime = dt.Ticks;
            Instance.SaveDataToPrefs();
        }

        public static void RemoveOldNotifications (DateTime beforeTime, int keepCount = 0)
        {
            long beforeTicks = beforeTime.Ticks;
            bool touched = false;
            // Scans from the front and removes entries activated at or before beforeTime, but
            // stops as soon as only keepCount entries remain; with five entries, keepCount 3 and
            // the first three old, the first two are removed and the third stays.
            for (int i = 0; i < Instance.Data.notifications.Count; i++)
            {
                if (Instance.Data.notifications.Count <= keepCount)
                {
                    break;
                }

                if (Instance.Data.notifications[i].activationTime <= beforeTicks)
                {
                    Instance.Data.notifications.RemoveAt (i);
                    // RemoveAt shifts the following entries down, so the index is stepped back to
                    // check the entry that moved into slot i.
                    i--;
                    touched = true;
                }
            }

            if (touched) {
                Instance.SaveDataToPrefs ();
            }

            // Listeners receive a count of 0 after every call, whether or not anything was
            // removed.
            Instance.NotifyUnreadNotificationCountUpdated (0);
        }

        public static void AddHashtagPackNotification (int hashtagId, DateTime activationTime)
        {
            Instance.AddNotification(hashtagId, ContentTypeId.HashtagPack, activationTime);
        }

        public static void AddTrendHashtagNotification (int trendId, DateTime activationTime)
        {
            Instance.AddNotification(trendId, ContentTypeId.TrendHashtags, activationTime);
        }

        public static void AddAuthorNotification (int authorId, DateTime activationTime)
        {
            Instance.AddNotification(authorId, ContentTypeId.Author, activationTime);
        }

        public static void AddTrendAuthorNotification (int trendId, DateTime activationTime)
        {
            Instance.AddNotification(trendId, ContentTypeId.TrendAuthor, activationTime);
        }

        public static void AddBestPhotoNotification (int featureId, DateTime activationTime)
        {
            Instance.AddNotification(featureId, ContentTypeId.BestPhoto, activationTime);
        }

        public static void AddPhotoOfYouNotification (int timelinePhotoId, DateTime activationTime)
        {
            Instance.AddNotification(timelinePhotoId, ContentTypeId.PhotoOfYou, activationTime);
        }

        public static List<NotificationData> GetNotifications ()
        {
            // A new list is built, so callers can add or remove entries without changing the
            // stored list.
            var result = new List<NotificationData>();
            foreach (var notification in Instance.Data.notifications)
            {
                result.Add(notification);
            }

            return result;
        }

        #region Internal methods

        private NotificationCenterData Data {
            get
            {
                // load the data if it wasn't load yet
                if (data == null)
                {
                    data = LoadDataFromPrefs ();
                }

                return data;
            }
        }

        public void AddNotification (int contentId, ContentTypeId contentType, DateTime activationTime)
        {
            var notification = new NotificationData ();
            notification.contentId = contentId;
            notification.contentTypeId = (int)contentType;
            notification.activationTime = activationTime.Ticks;
            Data.notifications.Add (notification);

            // Saving comes before the callbacks, so the new entry is already persisted when
            // listeners run; the unread count is computed after the add, so it includes this entry
            // when its activation is later than the refresh time.
            SaveDataToPrefs ();
            NotifyNotificationAdded (notification);
            NotifyUnreadNotificationCountUpdated (GetUnreadNotificationsCount ());
        }

        private void NotifyNotificationAdded(NotificationData data)
        {
            if (onNotificationAdded != null)
            {
                onNotificationAdded(data);
            }
        }

        private void NotifyUnreadNotificationCountUpdated(int count)
        {
            if (onUnreadNotificationCountUpdated != null)
            {
                onUnreadNotificationCountUpdated(count);
            }
        }

        private NotificationCenterData LoadDataFromPrefs ()
        {
            string json = PlayerPrefs.GetString(DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(json)) {
                // Empty or missing JSON falls back to a new NotificationCenterData.
                return JsonUtility.FromJson<NotificationCenterData>(json);
            }

            return new NotificationCenterData();
        }

        private void SaveDataToPrefs ()
        {
            string json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }

        #endregion Internal methods
    }
}
