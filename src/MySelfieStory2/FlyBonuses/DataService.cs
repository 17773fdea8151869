/*
 * Stores an upgrade record for each award id as JSON in PlayerPrefs, loaded lazily into one shared
 * instance. GetUpgradeLevelForAward is the only public entry point and looks up the record through
 * GetAwardData. For an unknown award id, GetAwardData creates and persists a default record, so
 * even a read can write to PlayerPrefs.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.FlyBonuses {
    public class DataService {
        private const string FLY_BONUSES_DATA_PLAYERPREFS_KEY = "FlyBonuses";

        private static DataService instance;

        private FlyBonusesData data;

        public DataService() {
        }

        public static int GetUpgradeLevelForAward(int awardId) {
            // Returns the record's upgradeId field; for a new award this is whatever a fresh
            // FlyBonusData holds.
            return Instance.GetAwardData(awardId).upgradeId;
        }

        static DataService Instance {
            get {
                if (instance == null) {
                    instance = new DataService();
                }
                return instance;
            }
        }

        FlyBonusesData Data {
            get {
                if (data == null) {
                    data = LoadDataFromPrefs();
                }
                return data;
            }
        }

        FlyBonusesData.FlyBonusData GetAwardData(int awardId) {
            foreach (FlyBonusesData.FlyBonusData awardData in Data.upgrades) {
                if (awardData.awardId == awardId) {
                    return awardData;
                }
            }
            // Adding and saving the new record means later calls for the same id find it instead
            // of creating another.
            FlyBonusesData.FlyBonusData newAwardData = new FlyBonusesData.FlyBonusData();
            newAwardData.awardId = awardId;
            Data.upgrades.Add(newAwardData);
            SaveDataToPrefs();
            return newAwardData;
        }

        FlyBonusesData LoadDataFromPrefs() {
            string json = PlayerPrefs.GetString(FLY_BONUSES_DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(json)) {
                return JsonUtility.FromJson<FlyBonusesData>(json);
            }
            return new FlyBonusesData();
        }

        void SaveDataToPrefs() {
            string json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(FLY_BONUSES_DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }
    }
}
