/*
 * Keeps a list of activated promotion records in a single lazily created instance that is
 * persisted as JSON in PlayerPrefs under its own key. Activating appends a record with the
 * promotion id and the current time, saves, and then notifies subscribers. Queries copy records
 * into new lists, so callers can reshape those lists without touching the stored collection.
 */
namespace RalmeNex.MySelfieStory2.Promotions
{
    using System;
    using System.Collections.Generic;
    using RalmeNex.RealTime;
    using UnityEngine;

    public class DataService
    {
        private const string PROMOTIONS_DATA_PLAYERPREFS_KEY = "Promotions";

        private static DataService instance;

        private Action<PromotionData> onPromotionActivated;
        /// <summary>
        /// Loaded from PlayerPrefs on first access through the Data getter, then kept in memory.
        /// </summary>
        private PromotionsData data;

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

        private PromotionsData Data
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

        public static void SubscribeForPromotionActivated(Action<PromotionData> action)
        {
            Instance.onPromotionActivated += action;
        }

        public static void UnsubscribeForPromotionActivated(Action<PromotionData> action)
        {
            Instance.onPromotionActivated -= action;
        }

        /// <summary>
        /// Returns every record with the given id, since repeated activation can store several; the
        /// list is empty when none match.
        /// </summary>
        public static List<PromotionData> GetPromotionDatas(int id)
        {
            List<PromotionData> result = new List<PromotionData>();
            foreach (var data in Instance.Data.promotions)
            {
                if (data.id == id)
                {
                    result.Add(data);
                }
            }

            return result;
        }

        public static List<PromotionData> GetPromotions()
        {
            List<PromotionData> result = new List<PromotionData>();
            foreach (var data in Instance.Data.promotions)
            {
                result.Add(data);
            }

            return result;
        }

        /// <summary>
        /// No duplicate check: each call adds another record with the same id and a new timestamp.
        /// </summary>
        public static void ActivatePromotion(int id)
        {
            PromotionData data = new PromotionData(id, RealDateTime.UtcNow.Ticks);
            Instance.Data.promotions.Add(data);
            Instance.SaveDataToPrefs();
            // Subscribers are called after the save, so the new record is already persisted when
            // they run.
            Instance.NotifyPromotionActivated(data);
        }

        private void NotifyPromotionActivated(PromotionData data)
        {
            if (onPromotionActivated != null)
            {
                onPromotionActivated(data);
            }
        }

        private PromotionsData LoadDataFromPrefs()
        {
            string dataJson = PlayerPrefs.GetString(PROMOTIONS_DATA_PLAYERPREFS_KEY);
            // A missing key gives an empty string, which leads to a new empty PromotionsData.
            if (!string.IsNullOrEmpty(dataJson))
            {
                return JsonUtility.FromJson<PromotionsData>(dataJson);
            }

            return new PromotionsData();
        }

        private void SaveDataToPrefs()
        {
            string dataJson = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(PROMOTIONS_DATA_PLAYERPREFS_KEY, dataJson);
            PlayerPrefs.Save();
        }
    }
}
