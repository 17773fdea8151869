/*
 * Keeps a saved list of unlocked trend records keyed by integer id, with no duplicates, held in
 * one lazily created instance behind static methods. The list is read from PlayerPrefs as JSON on
 * first access. It is rewritten in full after each successful TryAddTrend. Handlers registered
 * through SubscribeForDataAdded get the new record only after it has been saved, so a handler that
 * queries the service sees the stored state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
    public class DataService
    {
        private const string TRENDS_DATA_PLAYERPREFS_KEY = "AuthorTrends";

        private System.Action<AuthorTrendData> onDataAdded;
        private AuthorTrendsData data;
        private static DataService instance;
        private static DataService Instance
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

        public static void SubscribeForDataAdded(System.Action<AuthorTrendData> action)
        {
            Instance.onDataAdded += action;
        }

        public static void UnsubscribeForDataAdded(System.Action<AuthorTrendData> action)
        {
            Instance.onDataAdded -= action;
        }

        public static List<AuthorTrendData> GetExistingTrends()
        {
            var dataList = new List<AuthorTrendData>();
            // Copies into a new list, so callers that add or remove entries leave the stored list
            // unchanged.
            foreach (var trendData in Instance.Data.unlockedTrends)
            {
                dataList.Add(trendData);
            }
            return dataList;
        }

        public static bool TryAddTrend(int id)
        {
            // Ids are unique: a repeat call with the same id returns false and neither saves nor
            // notifies.
            if (IsTrendExist(id)) { return false; }

            var newTrendsData = new AuthorTrendData(id, RalmeNex.RealTime.RealDateTime.UtcNow.Ticks);
            Instance.Data.unlockedTrends.Add(newTrendsData);
            Instance.SaveDataToPrefs();
            Instance.NotifyDataAdded(newTrendsData);
            return true;
        }

        public static AuthorTrendData GetTrendData(int id)
        {
            foreach (var trendData in Instance.Data.unlockedTrends)
            {
                if (trendData.id == id) { return trendData; }
            }
            // An id that was never unlocked still yields a record, with long.MaxValue where
            // TryAddTrend passes the current UTC ticks.
            return new AuthorTrendData(id, long.MaxValue);
        }

        public static bool IsTrendExist(int id)
        {
            foreach (var trendData in Instance.Data.unlockedTrends)
            {
                if (trendData.id == id) { return true; }
            }
            return false;
        }

        private AuthorTrendsData Data
        {
            get
            {
                // Loading happens on first use, not in the constructor, so subscribing alone does
                // not read PlayerPrefs.
                if (data == null)
                {
                    data = LoadDataFromPrefs();
                }
                return data;
            }
        }

        private void NotifyDataAdded(AuthorTrendData trendData)
        {
            if (onDataAdded != null)
            {
                onDataAdded(trendData);
            }
        }

        private AuthorTrendsData LoadDataFromPrefs()
        {
            var json = PlayerPrefs.GetString(TRENDS_DATA_PLAYERPREFS_KEY);
            // With nothing saved under the key, starts from a new empty data set.
            if (string.IsNullOrEmpty(json)) { return new AuthorTrendsData(); }

            return JsonUtility.FromJson<AuthorTrendsData>(json);
        }

        private void SaveDataToPrefs()
        {
            var json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(TRENDS_DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }
    }
}
