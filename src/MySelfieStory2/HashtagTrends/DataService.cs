/*
 * Records each unlocked hashtag trend as a new timestamped entry in a list, loaded lazily from
 * PlayerPrefs JSON through a lazily created single instance. Adding a trend gives it the next
 * sequential entry id, saves the whole data set and then raises the added event; lookups read the
 * cached list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    public class DataService {
        private const string TRENDS_DATA_PLAYERPREFS_KEY = "HashtagTrends";

        private static DataService instance;
        private Action<TrendData> onDataAdded;
        private TrendsData data;

        #region public static methods

        public static void SubscribeForDataAdded(Action<TrendData> action) {
            Instance.onDataAdded += action;
        }

        public static void UnsubscribeForDataAdded(Action<TrendData> action) {
            Instance.onDataAdded -= action;
        }
        
        /// <summary>
        /// A new list holding the cached entries in the order they were added.
        /// </summary>
        public static List<TrendData> GetExistingTrends() {
            var trends = new List<TrendData>();
            foreach(var trend in Instance.Data.unlockedTrends) {
                trends.Add(trend);
            }
            return trends;
        }

        /// <summary>
        /// The same trendId can be added more than once, and each call makes a separate entry.
        /// Example: with nextId 4 the entry gets id 4 and nextId becomes 5 before the save.
        /// </summary>
        public static void AddTrend(int trendId) {
            TrendData trend = new TrendData(Instance.Data.nextId, trendId, RalmeNex.RealTime.RealDateTime.UtcNow.Ticks);
            Instance.Data.unlockedTrends.Add(trend);
            Instance.Data.nextId += 1;
            Instance.SaveDataToPrefs();
            Instance.NotifyDataAdded(trend);
        }

        /// <summary>
        /// Matches the entry id, not trendId. When nothing matches, a placeholder with trendId 0
        /// and activationTime long.MaxValue is returned instead of null.
        /// </summary>
        public static TrendData GetTrendData(int id) {
            foreach(var trend in Instance.Data.unlockedTrends) {
                if(trend.id == id)
                    return trend;
            }
            return new TrendData(id, 0, long.MaxValue);
        }

        /// <summary>
        /// Returns the latest activationTime among entries with this trendId, or 0 when there are
        /// none; entries at 100 and 250 give 250.
        /// </summary>
        public static long GetTrendLastActivationTime(int trendId) {
            long time = 0;
            foreach(var trend in Instance.Data.unlockedTrends) {
                if(trend.trendId == trendId) {
                    if(time < trend.activationTime)
                        time = trend.activationTime;
                }
            }
            return time;
        }

        #endregion

        #region private methods

        private static DataService Instance {
            get {
                if(instance == null)
                    instance = new DataService();
                return instance;
            }
        }

        private TrendsData Data {
            get {
                if(data == null)
                    data = LoadDataFromPrefs();
                return data;
            }
        }

        private void NotifyDataAdded(TrendData trendData) {
            if(onDataAdded != null)
                onDataAdded(trendData);
        }

        private TrendsData LoadDataFromPrefs() {
            string jsonData = PlayerPrefs.GetString(TRENDS_DATA_PLAYERPREFS_KEY);
            if(!string.IsNullOrEmpty(jsonData))
                return JsonUtility.FromJson<TrendsData>(jsonData);
            return new TrendsData();
        }

        private void SaveDataToPrefs() {
            string jsonData = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(TRENDS_DATA_PLAYERPREFS_KEY, jsonData);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
