/*
 * Tracks, for each booster ball type, how many boosters the player owns and whether that booster
 * is switched on, and stores the list as JSON in PlayerPrefs. Each public static call goes through
 * the lazily created shared instance and finds the entry whose id equals the enum value cast to
 * int. Any change saves the whole list. AddBooster is the only method that creates an entry, and
 * it looks for an existing one first, so each id gets one entry.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Boosters {
    public class DataService {
        private const string BOOSTERS_DATA_PLAYERPREFS_KEY = "Boosters";

        private static DataService instance;

        private BoostersData data;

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

        public static int GetBoosterCount(BallsGame.BallType boosterType) {
            int boosterTypeId = (int)boosterType;
            foreach (BoosterData boosterData in Instance.Data.boosters) {
                if (boosterData.id == boosterTypeId) {
                    return boosterData.count;
                }
            }
            return 0;
        }

        public static bool IsBoosterSelected(BallsGame.BallType boosterType) {
            int boosterTypeId = (int)boosterType;
            foreach (BoosterData boosterData in Instance.Data.boosters) {
                if (boosterData.id == boosterTypeId) {
                    // A booster counts as selected only while some remain: selected 1 with count 0
                    // returns false.
                    return (boosterData.selected == 1) && (boosterData.count > 0);
                }
            }
            return false;
        }

        ///<summary>returns false if there's no booster to spend</summary>
        public static bool TrySpendBooster(BallsGame.BallType boosterType) {
            int boosterTypeId = (int)boosterType;
            foreach (BoosterData boosterData in Instance.Data.boosters) {
                if (boosterData.id == boosterTypeId) {
                    // Editing count inside foreach compiles only because each entry is a reference
                    // type, so the stored entry itself changes. With count 1, a spend leaves 0 and
                    // returns true; the next call hits the break and returns false.
                    if (boosterData.count > 0) {
                        boosterData.count--;
                        Instance.SaveDataToPrefs();
                        return true;
                    }
                    else {
                        break;
                    }
                }
            }
            return false;
        }

        public static void AddBooster(BallsGame.BallType boosterType, int count, bool setSelected = false) {
            int boosterTypeId = (int)boosterType;
            foreach (BoosterData boosterData in Instance.Data.boosters) {
                if (boosterData.id == boosterTypeId) {
                    boosterData.count += count;
                    Instance.SaveDataToPrefs();
                    return;
                }
            }

            // Reached only when no entry exists yet, and setSelected is applied only here. For an
            // existing entry the count just grows (2 plus 3 gives 5) and the selection stays as it
            // was.
            BoosterData newBoosterData = new BoosterData();
            newBoosterData.id = boosterTypeId;
            newBoosterData.count = count;
            newBoosterData.selected = setSelected ? 1 : 0;
            Instance.Data.boosters.Add(newBoosterData);
            Instance.SaveDataToPrefs();
        }

        public static void SetBoosterSelected(BallsGame.BallType boosterType, bool setSelected) {
            int boosterTypeId = (int)boosterType;
            // If the type has no entry yet, nothing is created or saved.
            foreach (BoosterData boosterData in Instance.Data.boosters) {
                if (boosterData.id == boosterTypeId) {
                    boosterData.selected = setSelected ? 1 : 0;
                    Instance.SaveDataToPrefs();
                    return;
                }
            }
        }

        #endregion



        BoostersData Data {
            get {
                if (data == null) {
                    data = LoadDataFromPrefs();
                }
                return data;
            }
        }

        BoostersData LoadDataFromPrefs() {
            string json = PlayerPrefs.GetString(BOOSTERS_DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(json)) {
                return JsonUtility.FromJson<BoostersData>(json);
            }
            return new BoostersData();
        }

        void SaveDataToPrefs() {
            // Writes the full data object, and PlayerPrefs.Save flushes it to disk right away.
            string json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(BOOSTERS_DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }

    }
}
