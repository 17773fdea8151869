/*
 * Tracks which hashtag packs are unlocked and when, in a list loaded lazily from PlayerPrefs JSON
 * through a lazily created single instance. Unlocking skips pack ids already in the list, so each
 * id is stored at most once, and every newly added pack raises the added event. The single-pack
 * path saves before notifying. The batch path notifies per pack and saves once at the end if
 * anything was added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Hashtags {
    public class DataService {
        private const string DATA_PLAYERPREFS_KEY = "HashtagPacks";

        private static DataService instance;
        private Action<HashtagPackData> onDataAdded;
        private HashtagsData data;

        #region public static methods

        public static void SubscribeForDataAdded(Action<HashtagPackData> action) {
            Instance.onDataAdded += action;
        }

        public static void UnsubscribeForDataAdded(Action<HashtagPackData> action) {
            Instance.onDataAdded -= action;
        }

        /// <summary>
        /// Gives the default value of HashtagPackData when the pack is not unlocked.
        /// </summary>
        public static HashtagPackData GetData(int packId) {
            foreach(var data in Instance.Data.hashtagPacks) {
                if(data.id == packId)
                    return data;
            }
            return default(HashtagPackData);
        }

        /// <summary>
        /// Ids come out in unlock order.
        /// </summary>
        public static List<int> GetUnlockedHashtagPackIds() {
            var packIds = new List<int>();
            foreach(var data in Instance.Data.hashtagPacks) {
                packIds.Add(data.id);
            }
            return packIds;
        }

        public static List<HashtagPackData> GetUnlockedHashtagPacks() {
            var packs = new List<HashtagPackData>();
            foreach(var data in Instance.Data.hashtagPacks) {
                packs.Add(data);
            }
            return packs;
        }

        public static void UnlockHashtagPack(int packId) {
            Instance.AddHashtagPack(packId);
        }

        public static void UnlockHashtagPacks(List<int> packs) {
            Instance.AddHashtagPacks(packs);
        }

        /// <summary>
        /// Linear scan of the cached list; both add paths use it to reject ids already present.
        /// </summary>
        public static bool IsHashtagPackUnlocked(int packId) {
            foreach(var data in Instance.Data.hashtagPacks) {
                if(data.id == packId)
                    return true;
            }
            return false;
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

        private HashtagsData Data {
            get {
                if(data == null)
                    data = LoadDataFromPrefs();
                return data;
            }
        }

        private void NotifyDataAdded(HashtagPackData hashtagPack) {
            if(onDataAdded != null)
                onDataAdded(hashtagPack);
        }

        /// <summary>
        /// Does nothing, with no save and no event, when the pack is already unlocked.
        /// </summary>
        public void AddHashtagPack(int packId) {
            if(!IsHashtagPackUnlocked(packId)) {
                HashtagPackData hashtagPack = new HashtagPackData(packId, RalmeNex.RealTime.RealDateTime.UtcNow.Ticks);
                Data.hashtagPacks.Add(hashtagPack);
                SaveDataToPrefs();
                NotifyDataAdded(hashtagPack);
            }
        }

        /// <summary>
        /// Example: for input [2, 5, 2] with 5 already unlocked, only 2 is added, and the second 2
        /// is skipped because the first is already in the list. An empty input saves nothing.
        /// </summary>
        public void AddHashtagPacks(List<int> packIds) {
            bool saveNeeded = false;
            foreach(var packId in packIds) {
                if(!IsHashtagPackUnlocked(packId)) {
                    HashtagPackData hashtagPack = new HashtagPackData(packId, RalmeNex.RealTime.RealDateTime.UtcNow.Ticks);
                    Data.hashtagPacks.Add(hashtagPack);
                    saveNeeded = true;
                    // Handlers run here, before the batch is saved to PlayerPrefs.
                    NotifyDataAdded(hashtagPack);
                }
            }
            if(saveNeeded)
                SaveDataToPrefs();
        }

        private HashtagsData LoadDataFromPrefs() {
            string jsonData = PlayerPrefs.GetString(DATA_PLAYERPREFS_KEY);
            // Missing or empty JSON gives a new HashtagsData.
            if(!string.IsNullOrEmpty(jsonData))
                return JsonUtility.FromJson<HashtagsData>(jsonData);
            return new HashtagsData();
        }

        private void SaveDataToPrefs() {
            string jsonData = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(DATA_PLAYERPREFS_KEY, jsonData);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
