/*
 * Keeps the set of finished achievement ids in one lazily created shared instance. The data is
 * read from PlayerPrefs as JSON on first use and written back whole after each change. Callers use
 * only the two static methods: IsAchievementFinished reads, and FinishAchievement adds an id and
 * saves.
 */
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Achievements {
    public class DataService {
        private const string DATA_PLAYERPREFS_KEY = "Achievements";

        private static DataService instance;

        private AchievementsData data;

        public DataService() {
        }

        static DataService Instance {
            get {
                if (instance == null) {
                    instance = new DataService();
                }
                return instance;
            }
        }

        #region public

        /// <summary>
        /// Linear scan over the stored ids; an id never passed to FinishAchievement returns false.
        /// </summary>
        public static bool IsAchievementFinished(int id) {
            foreach (int finishedAchievementId in Instance.Data.finishedAchievements) {
                if (finishedAchievementId == id) {
                    return true;
                }
            }
            return false;
        }

        public static void FinishAchievement(int id) {
            // The Contains check keeps each id stored once, so finishing the same id twice saves
            // only the first time.
            if (!Instance.Data.finishedAchievements.Contains(id)) {
                Instance.Data.finishedAchievements.Add(id);
                Instance.SaveDataToPrefs();
            }
        }

        #endregion



        AchievementsData Data {
            get {
                // Loaded on first access and then cached, so later reads skip PlayerPrefs.
                if (data == null) {
                    data = LoadDataFromPrefs();
                }
                return data;
            }
        }

        AchievementsData LoadDataFromPrefs() {
            string json = PlayerPrefs.GetString(DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(json)) {
                return JsonUtility.FromJson<AchievementsData>(json);
            }
            return new AchievementsData();
        }

        void SaveDataToPrefs() {
            string json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }

    }
}
