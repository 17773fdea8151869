/*
 * Keeps per-selfie records (hashtags, comments, shares and like attempts) in one lazily created
 * static instance, stores the whole collection as JSON in PlayerPrefs, and tells subscribers about
 * each change. The records are read from PlayerPrefs on first access to Data and are written back
 * in full after each change. Each add method finds the selfie by id, appends an entry marked
 * holdded with the current RealDateTime tick count, saves, then raises its own event and
 * onDataChanged. The Unhold methods clear that mark on every held entry of one selfie, raise the
 * events for each entry and then save once. Read methods return clones or new lists built from the
 * stored records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RalmeNex.Social;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.RealTime;

namespace RalmeNex.MySelfieStory2.Selfies
{
    /// <summary>
    /// All public members are static and go through Instance, so callers never keep a DataService
    /// reference and every subscriber shares one set of event lists and one in-memory copy of the
    /// data.
    /// </summary>
    public class DataService
    {
        private const string SELFIES_DATA_PLAYERPREFS_KEY = "Selfies";

        private static DataService instance = null;
        /// <summary>
        /// Event fields start null, and the Notify methods test for null before invoking, so
        /// raising an event with no subscribers does nothing.
        /// </summary>
        private Action<SelfieData> onDataAdded = null;
        private Action<SelfieData> onDataChanged = null;
        /// <summary>
        /// Raised both when a hashtag is published and when UnholdHashtags clears its holdded flag,
        /// which is why the subscribe methods are named AddedOrUnholded; the comment, share and
        /// likes events below follow the same rule.
        /// </summary>
        private Action<SelfieData.SelfieHashtagData, SelfieData> onHashtagAdded = null;
        private Action<SelfieData.SelfieCommentData, SelfieData> onCommentAdded = null;
        private Action<SelfieData.SelfieShareData, SelfieData> onSelfieShared = null;
        private Action<SelfieData.SelfieLikesData, SelfieData> onLikesAttemptAdded = null;

        /// <summary>
        /// Stays null until the first read through the Data property, which fills it from
        /// PlayerPrefs; other members read it only through Data.
        /// </summary>
        private SelfiesData data = default(SelfiesData);

        public DataService()
        {
        }

        /// <summary>
        /// Created on the first use of any static member and reused after that.
        /// </summary>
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
        /// Handlers get a clone of the new record, and only after TryAddSelfie has already saved
        /// it.
        /// </summary>
        public static void SubscribeForDataAdded(Action<SelfieData> action)
        {
            Instance.onDataAdded += action;
        }

        public static void UnsubscribeForDataAdded(Action<SelfieData> action)
        {
            Instance.onDataAdded -= action;
        }

        /// <summary>
        /// The handler gets the hashtag entry and a clone of its selfie, both when the hashtag is
        /// published and when it is unheld.
        /// </summary>
        public static void SubscribeForHashtagAddedOrUnholded(Action<SelfieData.SelfieHashtagData, SelfieData> action)
        {
            Instance.onHashtagAdded += action;
        }

        public static void UnsubscribeForHashtagAddedOrUnholded(Action<SelfieData.SelfieHashtagData, SelfieData> action)
        {
            Instance.onHashtagAdded -= action;
        }

        public static void SubscribeForCommentAddedOrUnholded(Action<SelfieData.SelfieCommentData, SelfieData> action)
        {
            Instance.onCommentAdded += action;
        }

        public static void UnsubscribeForCommentAddedOrUnholded(Action<SelfieData.SelfieCommentData, SelfieData> action)
        {
            Instance.onCommentAdded -= action;
        }

        public static void SubscribeForSelfieSharedOrUnholded(Action<SelfieData.SelfieShareData, SelfieData> action)
        {
            Instance.onSelfieShared += action;
        }

        public static void UnsubscribeForSelfieSharedOrUnholded(Action<SelfieData.SelfieShareData, SelfieData> action)
        {
            Instance.onSelfieShared -= action;
        }

        public static void SubscribeForSelfieLikesAddedOrUnholded(Action<SelfieData.SelfieLikesData, SelfieData> action)
        {
            Instance.onLikesAttemptAdded += action;
        }

        public static void UnsubscribeForSelfieLikesAddedOrUnholded(Action<SelfieData.SelfieLikesData, SelfieData> action)
        {
            Instance.onLikesAttemptAdded -= action;
        }

        /// <summary>
        /// onDataChanged fires after every hashtag, comment, share or like-attempt add or unhold,
        /// but not from TryAddSelfie, which raises only onDataAdded.
        /// </summary>
        public static void SubscribeForDataChanged(Action<SelfieData> action)
        {
            Instance.onDataChanged += action;
        }

        public static void UnsubscribeForDataChanged(Action<SelfieData> action)
        {
            Instance.onDataChanged -= action;
        }

        /// <summary>
        /// Linear scan with string equality over every stored selfie; the cost grows with the
        /// number of unlocked selfies.
        /// </summary>
        public static bool IsDataExist(string id)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false and changes nothing for an id that is already stored. The record is added
        /// and saved before subscribers run, so a handler that reads DataService back already sees
        /// it.
        /// </summary>
        public static bool TryAddSelfie(string id)
        {
            if (IsDataExist(id))
                return false;

            var selfieData = new SelfieData(id, RealDateTime.UtcNow.Ticks);
            Instance.Data.selfieList.Add(selfieData);
            Instance.SaveDataToPrefs();
            Instance.NotifyDataAdded(selfieData);

            return true;
        }

        /// <summary>
        /// A hashtag id can appear at most once per selfie. Returns false for a repeat, and also
        /// for an unknown selfie id: IsHashtagExist reports false for it, and then the loop below
        /// finds no match.
        /// </summary>
        public static bool TryPublishHashtag(string selfieId, HashtagId hashtagId)
        {
            if (IsHashtagExist(selfieId, hashtagId))
            {
                return false;
            }

            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    SelfieData.SelfieHashtagData hashtagData = new SelfieData.SelfieHashtagData();
                    hashtagData.id = (int)hashtagId;
                    hashtagData.publishTime = RealDateTime.UtcNow.Ticks;
                    // New entries start held; UnholdHashtags later clears the flag and raises the
                    // same event again.
                    hashtagData.holdded = true;
                    selfieData.hashtags.Add(hashtagData);
                    // Saved before notifying, so handlers run after the new entry is already
                    // stored.
                    Instance.SaveDataToPrefs();
                    Instance.NotifyHashtagAddedOrUnholded(hashtagData, selfieData);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the first selfie with a matching id is handled, because of the break. Each held
        /// entry is replaced by its Unhold() result and announced on its own; the save runs once
        /// after the loop, and only if something changed, so subscribers are called before the
        /// write.
        /// </summary>
        public static void UnholdHashtags(string selfieId)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    bool needUpdate = false;

                    for (int i = 0; i < selfieData.hashtags.Count; i++)
                    {
                        var hashtagData = selfieData.hashtags[i];
                        if (hashtagData.holdded)
                        {
                            // The stored entry changes because the Unhold() result is assigned
                            // back into the list; the event then reads the replaced element.
                            selfieData.hashtags[i] = hashtagData.Unhold();
                            needUpdate = true;
                            Instance.NotifyHashtagAddedOrUnholded(selfieData.hashtags[i], selfieData);
                        }
                    }

                    if (needUpdate)
                    {
                        Instance.SaveDataToPrefs();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Unlike hashtags and shares, there is no duplicate check, so the same author and comment
        /// id can be added more than once. Returns false only when no selfie has this id.
        /// </summary>
        public static bool TryPublishComment(string selfieId, AuthorId authorId, int commentId)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    SelfieData.SelfieCommentData commentData = new SelfieData.SelfieCommentData();
                    commentData.authorId = (int)authorId;
                    commentData.commentId = commentId;
                    commentData.publishTime = RealDateTime.UtcNow.Ticks;
                    commentData.holdded = true;
                    selfieData.comments.Add(commentData);
                    Instance.SaveDataToPrefs();
                    Instance.NotifyCommentAddedOrUnholded(commentData, selfieData);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps as UnholdHashtags, applied to the comment list: one event per held entry,
        /// then at most one save.
        /// </summary>
        public static void UnholdComments(string selfieId)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    bool needUpdate = false;

                    for (int i = 0; i < selfieData.comments.Count; i++)
                    {
                        var commentData = selfieData.comments[i];
                        if (commentData.holdded)
                        {
                            selfieData.comments[i] = commentData.Unhold();
                            needUpdate = true;
                            Instance.NotifyCommentAddedOrUnholded(selfieData.comments[i], selfieData);
                        }
                    }

                    if (needUpdate)
                    {
                        Instance.SaveDataToPrefs();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// At most one share per network per selfie; a repeat network or an unknown selfie id
        /// returns false without saving.
        /// </summary>
        public static bool TryAddShare(string selfieId, SocialNetworkType networkId)
        {
            if (IsSelfieShared(selfieId, networkId))
            {
                return false;
            }

            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    SelfieData.SelfieShareData shareData = new SelfieData.SelfieShareData();
                    shareData.networkId = (int)networkId;
                    shareData.publishTime = RealDateTime.UtcNow.Ticks;
                    shareData.holdded = true;
                    selfieData.shares.Add(shareData);
                    Instance.SaveDataToPrefs();
                    Instance.NotifySelfieSharedOrUnholded(shareData, selfieData);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps as UnholdHashtags, applied to the share list.
        /// </summary>
        public static void UnholdShares(string selfieId)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    bool needUpdate = false;

                    for (int i = 0; i < selfieData.shares.Count; i++)
                    {
                        var shareData = selfieData.shares[i];
                        if (shareData.holdded)
                        {
                            selfieData.shares[i] = shareData.Unhold();
                            needUpdate = true;
                            Instance.NotifySelfieSharedOrUnholded(selfieData.shares[i], selfieData);
                        }
                    }

                    if (needUpdate)
                    {
                        Instance.SaveDataToPrefs();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Every call appends a new attempt, so a selfie can hold many. GetRatingForSelfieData and
        /// GetLikesCountForSelfieData take the maximum over them. Returns false only for an unknown
        /// selfie id.
        /// </summary>
        public static bool TryAddCollectLikesAttempt(string selfieId, int likesCount, int rating)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    SelfieData.SelfieLikesData likesData = new SelfieData.SelfieLikesData();
                    likesData.likesCount = likesCount;
                    likesData.rating = rating;
                    likesData.attemptTime = RealDateTime.UtcNow.Ticks;
                    likesData.holdded = true;
                    selfieData.likes.Add(likesData);
                    Instance.SaveDataToPrefs();
                    Instance.NotifyLikesAttemptAddedOrUnholded(likesData, selfieData);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps as UnholdHashtags, applied to the like attempts.
        /// </summary>
        public static void UnholdLikes(string selfieId)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == selfieId)
                {
                    bool needUpdate = false;

                    for (int i = 0; i < selfieData.likes.Count; i++)
                    {
                        var likesData = selfieData.likes[i];
                        if (likesData.holdded)
                        {
                            selfieData.likes[i] = likesData.Unhold();
                            needUpdate = true;
                            Instance.NotifyLikesAttemptAddedOrUnholded(selfieData.likes[i], selfieData);
                        }
                    }

                    if (needUpdate)
                    {
                        Instance.SaveDataToPrefs();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Any selfie with a stored record counts as unlocked; the ids come back in list order, in
        /// a new list the caller may change.
        /// </summary>
        public static List<string> GetUnlockedSelfieIds()
        {
            var result = new List<string>();
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                result.Add(selfieData.id);
            }

            return result;
        }

        /// <summary>
        /// Lists selfies with at least one like attempt, whatever its rating and whether or not it
        /// is held.
        /// </summary>
        public static List<string> GetSelfieIdsWithLikeAttempts()
        {
            var result = new List<string>();
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.likes.Count > 0)
                {
                    result.Add(selfieData.id);
                }
            }

            return result;
        }

        /// <summary>
        /// A selfie is listed when none of its attempts has a rating above zero, which includes
        /// selfies with no attempts at all. The inner loop stops at the first positive rating. For
        /// example, ratings [0, 2] leave the selfie out, while [] or [0] put it in.
        /// </summary>
        public static List<string> GetSelfieWithNoLikesRating()
        {
            var result = new List<string>();
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                int rating = 0;
                foreach (SelfieData.SelfieLikesData likesData in selfieData.likes)
                {
                    if(likesData.rating > 0)
                    {
                        rating = likesData.rating;
                        break;
                    }
                }

                if(rating == 0)
                    result.Add(selfieData.id);
            }

            return result;
        }

        public static int GetSelfiesCount()
        {
            return Instance.Data.selfieList.Count;
        }

        /// <summary>
        /// Counts selfies, not attempts: the break stops at the first attempt rated 3, so a selfie
        /// with ratings [3, 1, 3] adds 1.
        /// </summary>
        public static int GetGoldenLikesTotalCount()
        {
            int count = 0;
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                foreach (SelfieData.SelfieLikesData likesData in selfieData.likes)
                {
                    if(likesData.rating == 3)
                    {
                        count++;
                        break;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Sums every comment entry, held or not, across all selfies.
        /// </summary>
        public static int GetCommentsTotalCount()
        {
            int count = 0;
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                count += selfieData.comments.Count;
            }

            return count;
        }

        /// <summary>
        /// Sums every hashtag entry, held or not; hashtags are unique per selfie, so this is also
        /// the number of distinct selfie and hashtag pairs.
        /// </summary>
        public static int GetHashtagsTotalCount()
        {
            int count = 0;
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                count += selfieData.hashtags.Count;
            }

            return count;
        }

        /// <summary>
        /// Returns the Clone() result rather than the stored object, or null when no selfie has
        /// this id.
        /// </summary>
        public static SelfieData GetSelfieData(string id)
        {
            foreach (SelfieData selfieData in Instance.Data.selfieList)
            {
                if (selfieData.id == id)
                {
                    return selfieData.Clone();
                }
            }

            return null;
        }

        /// <summary>
        /// The DateTime(long) constructor reads publishedTime as a tick count and returns a value
        /// whose Kind is Unspecified.
        /// </summary>
        public static DateTime GetPublishTimeForSelfieData(SelfieData data)
        {
            return new DateTime(data.publishedTime);
        }

        /// <summary>
        /// Highest rating across all attempts, starting from 0: ratings [1, 3, 2] give 3, and a
        /// selfie with no attempts gives 0.
        /// </summary>
        public static int GetRatingForSelfieData(SelfieData data)
        {
            int rating = 0;
            foreach (SelfieData.SelfieLikesData likeData in data.likes)
            {
                rating = Mathf.Max(rating, likeData.rating);
            }

            return rating;
        }

        /// <summary>
        /// Goes through GetSelfieData, so it checks a clone and returns false for an unknown
        /// selfie.
        /// </summary>
        public static bool IsHashtagExist(string selfieId, HashtagId hashtagId)
        {
            var data = GetSelfieData(selfieId);
            if (data == null)
            {
                return false;
            }

            foreach (SelfieData.SelfieHashtagData hashtagData in data.hashtags)
            {
                if (hashtagData.id == (int)hashtagId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches the network by its int value; an unknown selfie id returns false.
        /// </summary>
        public static bool IsSelfieShared(string selfieId, SocialNetworkType networkId)
        {
            var data = GetSelfieData(selfieId);
            if (data == null)
            {
                return false;
            }

            foreach (SelfieData.SelfieShareData shareData in data.shares)
            {
                if (shareData.networkId == (int)networkId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Overload that checks a SelfieData the caller already holds, without looking anything up
        /// in the stored list.
        /// </summary>
        public static bool IsHashtagExist(SelfieData data, HashtagId hashtagId)
        {
            foreach (SelfieData.SelfieHashtagData hashtagData in data.hashtags)
            {
                if (hashtagData.id == (int)hashtagId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Casts each stored int back to HashtagId, in stored order.
        /// </summary>
        public static List<HashtagId> GetHashtagsForSelfieData(SelfieData data)
        {
            var result = new List<HashtagId>();
            foreach (SelfieData.SelfieHashtagData hashtagData in data.hashtags)
            {
                result.Add((HashtagId)hashtagData.id);
            }

            return result;
        }

        /// <summary>
        /// Builds a new list, so adding or removing items in it does not change the stored
        /// comments; held and unheld entries are both included.
        /// </summary>
        public static List<SelfieData.SelfieCommentData> GetCommentsForSelfieData(SelfieData data)
        {
            var result = new List<SelfieData.SelfieCommentData>();
            foreach (SelfieData.SelfieCommentData commentData in data.comments)
            {
                result.Add(commentData);
            }

            return result;
        }

        /// <summary>
        /// Returns the comment ids posted by one author in stored order; the list can hold repeats
        /// because TryPublishComment does not reject duplicates.
        /// </summary>
        public static List<int> GetAuthorCommentsForSelfieData(AuthorId authorId, SelfieData data)
        {
            var result = new List<int>();
            var authId = (int)authorId;
            foreach (SelfieData.SelfieCommentData commentData in data.comments)
            {
                if (commentData.authorId == authId)
                {
                    result.Add(commentData.commentId);
                }
            }

            return result;
        }

        /// <summary>
        /// Largest likesCount among the attempts, not a sum: counts [10, 40, 25] give 40, and no
        /// attempts give 0.
        /// </summary>
        public static int GetLikesCountForSelfieData(SelfieData data)
        {
            int count = 0;
            foreach (SelfieData.SelfieLikesData likeData in data.likes)
            {
                count = Mathf.Max(count, likeData.likesCount);
            }

            return count;
        }

        /// <summary>
        /// Loads from PlayerPrefs once, on first access; every later read, and every save, use this
        /// same in-memory object.
        /// </summary>
        private SelfiesData Data
        {
            get
            {
                if(data == null)
                {
                    data = LoadDataFromPrefs();
                }

                return data;
            }
        }

        /// <summary>
        /// Subscribers get a clone instead of the stored record.
        /// </summary>
        private void NotifyDataAdded(SelfieData data)
        {
            if(onDataAdded != null)
            {
                onDataAdded(data.Clone());
            }
        }

        /// <summary>
        /// One clone is passed to both events, so the specific handler and onDataChanged receive
        /// the same object, and the specific handler runs first.
        /// </summary>
        private void NotifyHashtagAddedOrUnholded(SelfieData.SelfieHashtagData hashtagData, SelfieData selfieData)
        {
            var selfieDataCopy = selfieData.Clone();

            if (onHashtagAdded != null)
            {
                onHashtagAdded(hashtagData, selfieDataCopy);
            }

            if (onDataChanged != null)
            {
                onDataChanged(selfieDataCopy);
            }
        }

        private void NotifyCommentAddedOrUnholded(SelfieData.SelfieCommentData commentData, SelfieData selfieData)
        {
            var selfieDataCopy = selfieData.Clone();

            if (onCommentAdded != null)
            {
                onCommentAdded(commentData, selfieDataCopy);
            }

            if (onDataChanged != null)
            {
                onDataChanged(selfieDataCopy);
            }
        }

        private void NotifySelfieSharedOrUnholded(SelfieData.SelfieShareData shareData, SelfieData selfieData)
        {
            var selfieDataCopy = selfieData.Clone();

            if (onSelfieShared != null)
            {
                onSelfieShared(shareData, selfieDataCopy);
            }

            if (onDataChanged != null)
            {
                onDataChanged(selfieDataCopy);
            }
        }

        private void NotifyLikesAttemptAddedOrUnholded(SelfieData.SelfieLikesData attemptData, SelfieData selfieData)
        {
            var selfieDataCopy = selfieData.Clone();

            if (onLikesAttemptAdded != null)
            {
                onLikesAttemptAdded(attemptData, selfieDataCopy);
            }

            if (onDataChanged != null)
            {
                onDataChanged(selfieDataCopy);
            }
        }

        /// <summary>
        /// Raises onDataChanged alone, with a clone of the given record.
        /// </summary>
        private void NotifyDataChanged(SelfieData data)
        {
            if (onDataChanged != null)
            {
                onDataChanged(data.Clone());
            }
        }

        /// <summary>
        /// If the key is missing or holds an empty value, a new empty SelfiesData is returned;
        /// otherwise the stored JSON is parsed with JsonUtility.
        /// </summary>
        private SelfiesData LoadDataFromPrefs()
        {
            string selfiesJson = PlayerPrefs.GetString(SELFIES_DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(selfiesJson))
            {
                return JsonUtility.FromJson<SelfiesData>(selfiesJson);
            }

            return new SelfiesData();
        }

        /// <summary>
        /// Serialises the whole collection on every call and calls PlayerPrefs.Save to write it
        /// out, so each change costs more as selfies and entries grow.
        /// </summary>
        private void SaveDataToPrefs()
        {
            var json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(SELFIES_DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }

    }

}
