/*
 * Keeps a persisted list of activated top selfies, each with an id and the time it was activated.
 * A shared instance is created on first use and loads the list from PlayerPrefs as JSON the first
 * time its data is read. The static query methods only read that list, while TryActivateTop adds
 * an entry, writes the whole list back to prefs and then passes the new entry to any subscribed
 * callbacks.
 */
using System;
using System.Collections.Generic;
using RalmeNex.RealTime;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.TopSelfies
{
    public class DataService
    {
        private const string TOP_SELFIES_DATA_PLAYERPREFS_KEY = "TopSelfies";

        /// <summary>
        /// Created on first use by Instance and never reset by this class, so every static method
        /// works on the same subscribers and loaded data.
        /// </summary>
        private static DataService instance;

        private Action<TopSelfieData> onDataAdded;

        public DataService()
        {
        }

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

        public static void SubscribeForDataAdded(Action<TopSelfieData> action)
        {
            Instance.onDataAdded += action;
        }

        public static void UnsubscribeForDataAdded(Action<TopSelfieData> action)
        {
            Instance.onDataAdded -= action;
        }

        public static bool TryActivateTop(int id)
        {
            // A repeated id returns false and leaves the list, prefs and subscribers untouched.
            if (IsTopExist(id)) return false;

            var newTop = new TopSelfieData(id, RealDateTime.UtcNow.Ticks);
            Instance.Data.topSelfies.Add(newTop);
            // Saving before notifying means the new entry is already stored if a subscriber
            // throws.
            Instance.SaveDataToPrefs();
            Instance.NotifyDataAdded(newTop);

            return true;
        }

        public static bool IsTopExist(int id)
        {
            foreach (var data in Instance.Data.topSelfies)
            {
                if (data.id == id) return true;
            }
            return false;
        }

        public static List<TopSelfieData> GetTops()
        {
            // Copies into a new list so callers can add or remove items without altering the
            // stored list.
            var result = new List<TopSelfieData>();
            foreach(var data in Instance.Data.topSelfies)
            {
                result.Add(data);
            }
            return result;
        }

        public static TopSelfieData GetTopData(int id)
        {
            foreach (var data in Instance.Data.topSelfies)
            {
                if (data.id == id) return data;
            }
            // An id that was never activated gets a new entry with long.MaxValue as its time, and
            // that entry is not added to the list or saved.
            return new TopSelfieData(id, long.MaxValue);
        }

        private TopSelfiesData Data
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

        private TopSelfiesData data;

        private void NotifyDataAdded(TopSelfieData data)
        {
            if(onDataAdded != null)
            {
                onDataAdded(data);
            }
        }

        private TopSelfiesData LoadDataFromPrefs()
        {
            var dataStr = PlayerPrefs.GetString(TOP_SELFIES_DATA_PLAYERPREFS_KEY);
            // A missing or empty key yields a new data object instead of a parse attempt.
            if (!string.IsNullOrEmpty(dataStr))
            {
                return JsonUtility.FromJson<TopSelfiesData>(dataStr);    
            }
            return new TopSelfiesData();
        }

        private void SaveDataToPrefs()
        {
            var dataStr = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(TOP_SELFIES_DATA_PLAYERPREFS_KEY, dataStr);
            PlayerPrefs.Save();
        }
    }
}
