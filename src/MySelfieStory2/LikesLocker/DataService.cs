/*
 * Stores one list of target selfie ids as JSON in PlayerPrefs through a lazily created single
 * instance with lazily loaded data. Registering replaces the whole list and removing clears it;
 * both save at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.LikesLocker {
    public class DataService {
        private const string DATA_PLAYERPREFS_KEY = "LikesLocker";

        private static DataService instance;
        private LikesLockerData data;

        #region public static methods

        /// <summary>
        /// Returns a copy, so changes to it do not affect the stored ids.
        /// </summary>
        public static List<string> TargetSelfies {
            get {
                var selfieIds = new List<string>();
                selfieIds.AddRange(Instance.Data.targetSelfieIds);
                return selfieIds;
            }
        }

        public static void RegisterSelfieLocker(List<string> selfieIds) {
            // A new list is built rather than keeping the caller's, so later edits to the argument
            // are not reflected.
            Instance.Data.targetSelfieIds = new List<string>();
            Instance.Data.targetSelfieIds.AddRange(selfieIds);
            Instance.SaveDataToPrefs();
        }

        public static void RemoveLocker() {
            Instance.Data.targetSelfieIds.Clear();
            Instance.SaveDataToPrefs();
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

        private LikesLockerData Data {
            get {
                if(data == null)
                    data = LoadDataFromPrefs();
                return data;
            }
        }

        /// <summary>
        /// Missing or empty JSON gives a new LikesLockerData.
        /// </summary>
        private LikesLockerData LoadDataFromPrefs() {
            string jsonData = PlayerPrefs.GetString(DATA_PLAYERPREFS_KEY);
            if(!string.IsNullOrEmpty(jsonData))
                return JsonUtility.FromJson<LikesLockerData>(jsonData);
            return new LikesLockerData();
        }

        private void SaveDataToPrefs() {
            string jsonData = JsonUtility.ToJson(Data);
            // Every save writes the full JSON to the Unity console.
            Debug.Log("LikesLocker saved:");
            Debug.Log(jsonData);
            PlayerPrefs.SetString(DATA_PLAYERPREFS_KEY, jsonData);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
