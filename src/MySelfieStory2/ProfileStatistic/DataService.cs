/*
 * Keeps the player's profile statistics (follower totals and growth, plus one statistic entry per
 * selfie) in a single lazily created instance that the static methods forward to. The data is read
 * from PlayerPrefs as JSON on first access and then kept in memory. Refresh methods merge incoming
 * values into it and raise the matching callback only when something changed. AddFollowers writes
 * to PlayerPrefs at once, but changes from the refresh methods and SetUpdatedTime stay in memory
 * until Save is called.
 */
namespace RalmeNex.MySelfieStory2.ProfileStatistic
{
    using System;
    using RalmeNex.RealTime;
    using UnityEngine;

    public class DataService
    {
        /// <summary>
        /// PlayerPrefs key that both LoadDataFromPrefs and SaveDataToPrefs use for the JSON of the
        /// whole data object.
        /// </summary>
        private const string DATA_PLAYERPREFS_KEY = "ProfileStatistic";

        /// <summary>
        /// Created by the Instance getter on first use and never reset by this class, so all static
        /// calls share one data object and one set of subscribers.
        /// </summary>
        private static DataService instance;

        private Action<int> onFollowersCountUpdated;
        private Action<float> onFollowersGrowthUpdated;
        private Action<SelfieStatistic> onSelfieStatUpdated;
        /// <summary>
        /// Null until the Data getter first runs and loads it.
        /// </summary>
        private ProfileStatisticData data;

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

        public static int FollowersCount
        {
            get
            {
                // Combines the fractional amount built up by RefreshFollowersStat, rounded up,
                // with the whole-number count added by AddFollowers; for example an amount of 12.2
                // and an additionalCount of 5 give 13 + 5 = 18.
                return Mathf.CeilToInt(Instance.Data.followers.amount)
                    + Instance.Data.followers.additionalCount;
            }
        }

        public static float FollowersGrowth
        {
            get
            {
                return Instance.Data.followers.growth;
            }
        }

        public static long InitialTime
        {
            get
            {
                return Instance.Data.initialTime;
            }
        }

        public static long UpdatedTime
        {
            get
            {
                return Instance.Data.updatedTime;
            }
        }

        private ProfileStatisticData Data
        {
            get
            {
                // Loading happens only once, so later reads and writes all use this in-memory
                // copy.
                if (data == null)
                {
                    data = LoadDataFromPrefs();
                }

                return data;
            }
        }

        public static void SubscribeForFollowersCountUpdated(Action<int> action)
        {
            Instance.onFollowersCountUpdated += action;
        }

        public static void UnsubscribeForFollowersCountUpdated(Action<int> action)
        {
            Instance.onFollowersCountUpdated -= action;
        }

        public static void SubscribeForFollowersGrowthUpdated(Action<float> action)
        {
            Instance.onFollowersGrowthUpdated += action;
        }

        public static void UnsubscribeForFollowersGrowthUpdated(Action<float> action)
        {
            Instance.onFollowersGrowthUpdated -= action;
        }

        public static void SubscribeForSelfieStatUpdated(Action<SelfieStatistic> action)
        {
            Instance.onSelfieStatUpdated += action;
        }

        public static void UnsubscribeForSelfieStatUpdated(Action<SelfieStatistic> action)
        {
            Instance.onSelfieStatUpdated -= action;
        }

        public static void Save()
        {
            Instance.SaveDataToPrefs();
        }

        public static void SetUpdatedTime(long currentTime)
        {
            // Only changes memory; Save must be called to persist it.
            Instance.Data.updatedTime = currentTime;
        }

        public static void AddFollowers(int count)
        {
            Instance.AddFollowersCount(count);
        }

        public static void RefreshFollowersStat(float additionalAmount, float growth)
        {
            Instance.RefreshFollowersStatistic(additionalAmount, growth);
        }

        public static void RefreshSelfieStat(SelfieStatistic stat)
        {
            Instance.RefreshSelfieStatistic(stat);
        }

        public static SelfieStatistic GetSelfieStat(string selfieId)
        {
            // Linear search by id; a clone is returned, so a caller's edits do not reach stored
            // data.
            foreach (var stat in Instance.Data.selfies)
            {
                if (stat.selfieId == selfieId)
                {
                    return stat.Clone();
                }
            }

            // An unknown id gets a fresh statistic that is not added to the stored list.
            return new SelfieStatistic(selfieId);
        }

        private void RefreshSelfieStatistic(SelfieStatistic stat)
        {
            bool isChanged = false;
            foreach (var selfie in Data.selfies)
            {
                if (selfie.selfieId == stat.selfieId)
                {
                    // viewsAmount is a delta added to the stored total (for example 100 stored
                    // plus 5 gives 105); zero or negative values are ignored.
                    if (stat.viewsAmount > 0)
                    {
                        selfie.viewsAmount += stat.viewsAmount;
                        isChanged = true;
                    }

                    // The growth, attraction and follower growth values replace the stored ones,
                    // and count as a change only when they differ.
                    if (stat.viewsGrowth != selfie.viewsGrowth)
                    {
                        selfie.viewsGrowth = stat.viewsGrowth;
                        isChanged = true;
                    }

                    if (stat.attraction != selfie.attraction)
                    {
                        selfie.attraction = stat.attraction;
                        isChanged = true;
                    }

                    if (stat.followersGrowth != selfie.followersGrowth)
                    {
                        selfie.followersGrowth = stat.followersGrowth;
                        isChanged = true;
                    }

                    // Subscribers get at most one notification per call, however many fields
                    // changed.
                    if (isChanged)
                    {
                        NotifySelfieStatUpdated(selfie);
                    }

                    // Only the first entry with this id is updated.
                    return;
                }
            }

            // An id not yet stored is appended as given and always notified.
            Data.selfies.Add(stat);
            NotifySelfieStatUpdated(stat);
        }

        private void RefreshFollowersStatistic(float additionalAmount, float growth)
        {
            // A positive amount is added, and subscribers get the recomputed FollowersCount rather
            // than the delta.
            if (additionalAmount > 0)
            {
                Data.followers.amount += additionalAmount;
                NotifyFollowersCountUpdated();
            }

            // Exact float comparison: growth is stored and announced only when it differs from the
            // current value.
            if (growth != Data.followers.growth)
            {
                Data.followers.growth = growth;
                NotifyFollowersGrowthUpdated(growth);
            }
        }

        private void AddFollowersCount(int count)
        {
            // Zero or negative counts are ignored, with no save and no notification.
            if (count <= 0)
            {
                return;
            }

            Data.followers.additionalCount += count;
            // Unlike the refresh methods, this saves immediately before notifying.
            SaveDataToPrefs();
            NotifyFollowersCountUpdated();
        }

        private void NotifyFollowersCountUpdated()
        {
            if (onFollowersCountUpdated != null)
            {
                onFollowersCountUpdated(FollowersCount);
            }
        }

        private void NotifyFollowersGrowthUpdated(float growth)
        {
            if (onFollowersGrowthUpdated != null)
            {
                onFollowersGrowthUpdated(growth);
            }
        }

        private void NotifySelfieStatUpdated(SelfieStatistic stat)
        {
            if (onSelfieStatUpdated != null)
            {
                // Each subscriber call gets a clone, so handlers cannot change stored statistics.
                onSelfieStatUpdated(stat.Clone());
            }
        }

        private ProfileStatisticData LoadDataFromPrefs()
        {
            string dataJson = PlayerPrefs.GetString(DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(dataJson))
            {
                return JsonUtility.FromJson<ProfileStatisticData>(dataJson);
            }

            // When nothing is stored yet, new data is built from the current RealDateTime.UtcNow
            // ticks.
            return new ProfileStatisticData(RealDateTime.UtcNow.Ticks);
        }

        private void SaveDataToPrefs()
        {
            string dataJson = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(DATA_PLAYERPREFS_KEY, dataJson);
            // Flushes PlayerPrefs so the write is kept even if the app stops afterwards.
            PlayerPrefs.Save();
        }
    }
}
