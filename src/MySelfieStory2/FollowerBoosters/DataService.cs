/*
 * Keeps timed follower boosters and per-booster activation counts in one object, loaded lazily
 * from a JSON string in PlayerPrefs and written back on every refresh. Callers use only the static
 * members, which go through a lazily created single instance. A refresh finds or creates the
 * booster entry in the regular or play-time list and stamps its start and end times in ticks. It
 * then bumps the shared activation counter, saves, and raises the refreshed event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.FollowerBoosters {
    public class DataService {
        private const string BOOSTERS_DATA_PLAYERPREFS_KEY = "FollowerBoosters";

        private static DataService instance;
        /// <summary>
        /// Raised once per refresh, after the save, with the entry that was created or updated.
        /// </summary>
        private Action<FollowerBoosterData> onBoosterRefreshed;
        private FollowerBoostersData data;

        #region public static methods

        public static void SubscribeForBoosterRefreshed(Action<FollowerBoosterData> action) {
            Instance.onBoosterRefreshed += action;
        }

        public static void UnsubscribeForBoosterRefreshed(Action<FollowerBoosterData> action) {
            Instance.onBoosterRefreshed -= action;
        }

        /// <summary>
        /// The returned list is new, so adding or removing items leaves the cache alone, but its
        /// elements are the cached objects themselves; play-time boosters are not included.
        /// </summary>
        public static List<FollowerBoosterData> GetBoosters() {
            var boosters = new List<FollowerBoosterData>();
            foreach(var booster in Instance.Data.boosters) {
                boosters.Add(booster);
            }
            return boosters;
        }

        /// <summary>
        /// Regular boosters are searched before play-time ones, so an id present in both lists
        /// returns the regular entry; null means neither list has it.
        /// </summary>
        public static FollowerBoosterData GetBooster(FollowerBoosterId boosterId) {
            var boosterIdValue = (int)boosterId;
            foreach(var booster in Instance.Data.boosters) {
                if(boosterIdValue == booster.id)
                    return booster;
            }
            foreach(var booster in Instance.Data.playTimeBoosters) {
                if(boosterIdValue == booster.id)
                    return booster;
            }
            return null;
        }

        /// <summary>
        /// Counts come from one list shared by regular and play-time refreshes; an id never
        /// refreshed yields 0.
        /// </summary>
        public static int GetBoosterActivatedCount(FollowerBoosterId boosterId) {
            var boosterIdValue = (int)boosterId;
            foreach(var counter in Instance.Data.activatedBoostersCount) {
                if(boosterIdValue == counter.id)
                    return counter.count;
            }
            return 0;
        }

        public static void RefreshBooster(FollowerBoosterId id, double durationSeconds) {
            Instance.RefreshBooster(id, durationSeconds, false);
        }

        public static void RefreshPlayTimeBooster(FollowerBoosterId id, double durationSeconds) {
            Instance.RefreshBooster(id, durationSeconds, true);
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

        /// <summary>
        /// PlayerPrefs is read only on first access; missing or empty JSON yields a fresh
        /// FollowerBoostersData.
        /// </summary>
        private FollowerBoostersData Data {
            get {
                if(data == null)
                    data = LoadDataFromPrefs();
                return data;
            }
        }

        public void RefreshBooster(FollowerBoosterId id, double durationSeconds, bool inPlayTime) {
            int idValue = (int)id;
            List<FollowerBoosterData> boosters = inPlayTime ? Data.playTimeBoosters : Data.boosters;
            FollowerBoosterData alreadyActivated = null;
            // The loop does not stop at a match, so with duplicate ids the last one found is
            // refreshed.
            foreach(var booster in boosters) {
                if(booster.id == idValue) {
                    alreadyActivated = booster;
                }
            }
            if(alreadyActivated == null) {
                // Times are ticks of 100 ns, so a 60 second duration puts finishTime 600,000,000
                // ticks after activeTime; UtcNow is read separately for each value.
                alreadyActivated = new FollowerBoosterData((int)id, (long)RalmeNex.RealTime.RealDateTime.UtcNow.Ticks,
                    (long)RalmeNex.RealTime.RealDateTime.UtcNow.AddSeconds(durationSeconds).Ticks);
                boosters.Add(alreadyActivated);
            } else {
                alreadyActivated.activeTime = (long)RalmeNex.RealTime.RealDateTime.UtcNow.Ticks;
                alreadyActivated.finishTime = (long)RalmeNex.RealTime.RealDateTime.UtcNow.AddSeconds(durationSeconds).Ticks;
            }
            FollowerBoosterCountData boosterCount = null;
            foreach(var counter in Data.activatedBoostersCount) {
                if(counter.id == idValue) {
                    boosterCount = counter;
                }
            }
            if(boosterCount == null) {
                boosterCount = new FollowerBoosterCountData((int)id);
                Data.activatedBoostersCount.Add(boosterCount);
            }
            // Example: the first refresh of a booster takes its count from 0 to 1, and a second
            // refresh, regular or play-time, takes it to 2.
            boosterCount.count += 1;
            // Saving before notifying means handlers run after the new state is in PlayerPrefs.
            SaveDataToPrefs();
            NotifyBoosterRefreshed(alreadyActivated);
        }

        private void NotifyBoosterRefreshed(FollowerBoosterData data) {
            if(onBoosterRefreshed != null)
                onBoosterRefreshed(data);
        }

        private FollowerBoostersData LoadDataFromPrefs() {
            string jsonData = PlayerPrefs.GetString(BOOSTERS_DATA_PLAYERPREFS_KEY);
            if(!string.IsNullOrEmpty(jsonData))
                return JsonUtility.FromJson<FollowerBoostersData>(jsonData);
            return new FollowerBoostersData();
        }

        private void SaveDataToPrefs() {
            string jsonData = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(BOOSTERS_DATA_PLAYERPREFS_KEY, jsonData);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
