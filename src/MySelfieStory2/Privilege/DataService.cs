/*
 * Keeps the player's privilege points and card number in one JSON record under a PlayerPrefs key,
 * and broadcasts the combined total whenever points are added. A lazily created singleton loads
 * the record on first access to Data. Each add method mutates that record, writes it back and
 * saves PlayerPrefs, then invokes the total-points subscribers such as CardService. The static
 * members are the only entry point.
 */
using UnityEngine;
using System;

namespace RalmeNex.MySelfieStory2.Privilege
{
    public class DataService
    {
        private const string DATA_PLAYERPREFS_KEY = "Privilege";

        private static DataService instance;

        private Action<int> onPointsUpdated;

        private PrivilegeData data;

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

        /// <summary>
        /// Sum of earned and rewarded points: for example, 40 points plus 10 rewarded gives 50,
        /// which is the value passed to subscribers.
        /// </summary>
        public static int TotalPoints
        {
            get
            {
                return Points + RewardedPoints;
            }
        }

        public static int Points
        {
            get
            {
                return Instance.Data.points;
            }
        }

        public static int RewardedPoints
        {
            get
            {
                return Instance.Data.rewardedPoints;
            }
        }

        public static int CardNum
        {
            get
            {
                return Instance.Data.cardNumber;
            }
        }

        public static void SubscribeForTotalPointsUpdated(Action<int> action)
        {
            Instance.onPointsUpdated += action;
        }

        public static void UnsubscribeForTotalPointsUpdated(Action<int> action)
        {
            Instance.onPointsUpdated -= action;
        }

        /// <summary>
        /// Negative values are not rejected, so they lower the total. Saving happens before
        /// notifying, so listeners see a state that is already persisted.
        /// </summary>
        public static void AddPoints(int points)
        {
            Instance.Data.points += points;
            Instance.SaveDataToPrefs();
            Instance.NotifyPointsUpdated(TotalPoints);
        }

        public static void AddRewardedPoints(int points)
        {
            Instance.Data.rewardedPoints += points;
            Instance.SaveDataToPrefs();
            Instance.NotifyPointsUpdated(TotalPoints);
        }

        /// <summary>
        /// Loads from PlayerPrefs only on first access. Later reads return the same cached object
        /// that the add methods mutate.
        /// </summary>
        private PrivilegeData Data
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

        private void NotifyPointsUpdated(int totalPoints)
        {
            if (onPointsUpdated != null)
            {
                onPointsUpdated.Invoke(totalPoints);
            }
        }

        private PrivilegeData LoadDataFromPrefs()
        {
            var dataStr = PlayerPrefs.GetString(DATA_PLAYERPREFS_KEY);
            // A missing key makes GetString return an empty string, so a first run falls through
            // to a fresh record.
            if (!string.IsNullOrEmpty(dataStr))
            {
                return JsonUtility.FromJson<PrivilegeData>(dataStr);
            }
            // A new record gets a random nine-digit card number, since the int overload of Range
            // excludes its upper bound. It is stored only once an add method calls
            // SaveDataToPrefs.
            return new PrivilegeData()
            {
                cardNumber = UnityEngine.Random.Range(100000000, 999999999)
            };
        }

        private void SaveDataToPrefs()
        {
            var dataStr = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(DATA_PLAYERPREFS_KEY, dataStr);
            PlayerPrefs.Save();
        }
    }
}
