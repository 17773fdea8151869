/*
 * Tracks which comment authors are unlocked and saves them as JSON in PlayerPrefs. Each record
 * holds an AuthorId as its int value and is created with the current UTC ticks. One lazily created
 * instance holds the records, and the static methods forward to it. The record list is loaded on
 * first access. UnlockAuthor and UnlockAuthors skip ids already present and raise the added event
 * once per new record. Every lookup is a linear scan over the stored list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
    public class DataService
    {
        private const string COMMENTS_AUTHORS_DATA_PLAYERPREFS_KEY = "CommentsAuthors";
        private System.Action<CommentsAuthorData> onDataAdded;
        private CommentsAuthorsData data;
        private static DataService instance;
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

        public static void SubscribeForDataAdded(System.Action<CommentsAuthorData> action)
        {
            Instance.onDataAdded += action;
        }

        public static void UnsubscribeForDataAdded(System.Action<CommentsAuthorData> action)
        {
            Instance.onDataAdded -= action;
        }

        public static CommentsAuthorData GetData(AuthorId authorId)
        {
            int id = (int)authorId;
            foreach (var authorData in Instance.Data.availableAuthors)
            {
                if (authorData.id == id) { return authorData; }
            }
            // When the author is not unlocked, callers get the type's default value instead of a
            // stored record.
            return default(CommentsAuthorData);
        }

        public static List<AuthorId> GetUnlockedAuthors()
        {
            var result = new List<AuthorId>();
            foreach (var authorData in Instance.Data.availableAuthors)
            {
                // Stored ids are cast back to AuthorId, and an id with no matching enum member
                // still comes through as its number.
                result.Add((AuthorId)authorData.id);
            }
            return result;
        }

        public static void UnlockAuthor(AuthorId id)
        {
            Instance.AddAuthor(id);
        }

        public static void UnlockAuthors(List<AuthorId> authors)
        {
            Instance.AddAuthors(authors);
        }

        public static bool IsAuthorUnlocked(AuthorId id)
        {
            int targetId = (int)id;
            foreach (var authorData in Instance.Data.availableAuthors)
            {
                if (targetId == authorData.id) { return true; }
            }
            return false;
        }

        private CommentsAuthorsData Data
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

        private void NotifyDataAdded(CommentsAuthorData authorData)
        {
            if (onDataAdded != null)
            {
                onDataAdded(authorData);
            }
        }

        public void AddAuthor(AuthorId id)
        {
            if (!IsAuthorUnlocked(id))
            {
                // Here the list is saved before subscribers are notified.
                var newAuthorData = new CommentsAuthorData((int)id, RalmeNex.RealTime.RealDateTime.UtcNow.Ticks);
                Data.availableAuthors.Add(newAuthorData);
                SaveDataToPrefs();
                NotifyDataAdded(newAuthorData);
            }
        }

        public void AddAuthors(List<AuthorId> authors)
        {
            bool changed = false;
            foreach (var id in authors)
            {
                // The check reads the live list, so an id repeated within authors is added only
                // once.
                if (!IsAuthorUnlocked(id))
                {
                    var newAuthorData = new CommentsAuthorData((int)id, RalmeNex.RealTime.RealDateTime.UtcNow.Ticks);
                    Data.availableAuthors.Add(newAuthorData);
                    changed = true;
                    // Unlike AddAuthor, subscribers run before anything is saved, and the single
                    // write happens after the loop.
                    NotifyDataAdded(newAuthorData);
                }
            }
            // An empty list, or one holding only ids that are already unlocked, causes no
            // PlayerPrefs write.
            if (changed) { SaveDataToPrefs(); }
        }

        private CommentsAuthorsData LoadDataFromPrefs()
        {
            var json = PlayerPrefs.GetString(COMMENTS_AUTHORS_DATA_PLAYERPREFS_KEY);
            if (string.IsNullOrEmpty(json)) { return new CommentsAuthorsData(); }

            return JsonUtility.FromJson<CommentsAuthorsData>(json);
        }

        private void SaveDataToPrefs()
        {
            // Serializes the whole record list each time and overwrites the previous JSON under
            // the key.
            var json = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(COMMENTS_AUTHORS_DATA_PLAYERPREFS_KEY, json);
            PlayerPrefs.Save();
        }
    }
}
