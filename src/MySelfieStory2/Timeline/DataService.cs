/*
 * Keeps the timeline's photo records in two lists, ordinary photos and photos of you, behind a
 * lazily created static instance, and stores them as JSON in PlayerPrefs. The data is read from
 * PlayerPrefs the first time Data is accessed, and the whole object is written back after each add
 * or content change. Each mutation saves before it raises its event, so a subscriber that reads
 * the store sees the saved state. Callers first add a record by id and attach a content id later;
 * a record counts as published only once its contentId is non-empty.
 */
using System;
using System.Collections.Generic;
using RalmeNex.RealTime;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class DataService
    {
        /// <summary>
        /// The whole TimelineData JSON sits under this one key; if it changes, LoadDataFromPrefs no
        /// longer finds earlier saves and starts from a new TimelineData.
        /// </summary>
        private const string TIMELINE_DATA_PLAYERPREFS_KEY = "Timeline";
        private static DataService instance;

        /// <summary>
        /// Raised by TryAddPhoto, after the new record has been saved.
        /// </summary>
        private Action<TimelineData.PhotoData> onPhotoAdded;
        /// <summary>
        /// Raised by TryAddPhotoOfYou, after the new record has been saved.
        /// </summary>
        private Action<TimelineData.PhotoData> onPhotoOfYouAdded;
        /// <summary>
        /// Raised by TrySetPhotoContent with the record whose contentId was just set.
        /// </summary>
        private Action<TimelineData.PhotoData> onPhotoContentAdded;
        /// <summary>
        /// Raised by TrySetPhotoOfYouContent with the record whose contentId was just set.
        /// </summary>
        private Action<TimelineData.PhotoData> onPhotoOfYouContentAdded;
        /// <summary>
        /// Stays null until Data is first read; from then on the same object is changed in place
        /// and fully reserialized by SaveDataToPrefs.
        /// </summary>
        private TimelineData data;

        /// <summary>
        /// The constructor does no loading, so PlayerPrefs is read only when a public member first
        /// reaches Data.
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
        /// These are plain delegate fields on the singleton: subscribing the same delegate twice
        /// makes it fire twice per event, and each unsubscribe removes one occurrence.
        /// </summary>
        public static void SubscribeForPhotoAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoAdded += action;
        }

        public static void UnSubscribeForPhotoAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoAdded -= action;
        }

        public static void SubscribeForPhotoContentAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoContentAdded += action;
        }

        public static void UnSubscribeForPhotoContentAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoContentAdded -= action;
        }

        public static void SubscribeForPhotoOfYouAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoOfYouAdded += action;
        }

        public static void UnSubscribeForPhotoOfYouAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoOfYouAdded -= action;
        }

        public static void SubscribeForPhotoOfYouContentAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoOfYouContentAdded += action;
        }

        public static void UnSubscribeForPhotoOfYouContentAdded(Action<TimelineData.PhotoData> action)
        {
            Instance.onPhotoOfYouContentAdded -= action;
        }
        
        /// <summary>
        /// Counts photos whose contentId is set; for example three photos where only one has
        /// content gives 1, and an empty list gives 0.
        /// </summary>
        public static int PublishedPhotosCount
        {
            get
            {
                int count = 0;
                foreach (TimelineData.PhotoData data in Instance.Data.photos)
                {
                    if (!string.IsNullOrEmpty(data.contentId))
                    {
                        count ++;
                    }
                }
                return count;
            }
        }
        
        /// <summary>
        /// Same count as PublishedPhotosCount, taken over photosOfYou.
        /// </summary>
        public static int PublishedPhotosOfYouCount
        {
            get
            {
                int count = 0;
                foreach (TimelineData.PhotoData data in Instance.Data.photosOfYou)
                {
                    if (!string.IsNullOrEmpty(data.contentId))
                    {
                        count ++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Ids are unique within photos: if the id is already there, this returns false and neither
        /// saves nor notifies. A new record is stamped with the current RealDateTime ticks,
        /// appended, saved, and only then announced.
        /// </summary>
        public static bool TryAddPhoto(int id)
        {
            foreach (TimelineData.PhotoData data in Instance.Data.photos)
            {
                if (data.id == id)
                {
                    return false;
                }
            }
            TimelineData.PhotoData newPhoto = new TimelineData.PhotoData(id, RealDateTime.UtcNow.Ticks);
            Instance.Data.photos.Add(newPhoto);
            Instance.SaveDataToPrefs();
            Instance.NotifyPhotoAdded(newPhoto);
            return true;
        }

        /// <summary>
        /// Same as TryAddPhoto but checks and appends to photosOfYou; ScenarioService relies on a
        /// false result to avoid adding the matching selfie twice.
        /// </summary>
        public static bool TryAddPhotoOfYou(int id)
        {
            foreach (TimelineData.PhotoData data in Instance.Data.photosOfYou)
            {
                if (data.id == id)
                {
                    return false;
                }
            }
            TimelineData.PhotoData newPhoto = new TimelineData.PhotoData(id, RealDateTime.UtcNow.Ticks);
            Instance.Data.photosOfYou.Add(newPhoto);
            Instance.SaveDataToPrefs();
            Instance.NotifyPhotoOfYouAdded(newPhoto);
            return true;
        }
        
        /// <summary>
        /// Searches only the ordinary photos list, not photosOfYou.
        /// </summary>
        public static bool IsPhotoExist(int id)
        {
            foreach (TimelineData.PhotoData data in Instance.Data.photos)
            {
                if (data.id == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hands out the stored PhotoData object itself, so a caller's changes alter the in-memory
        /// data but are saved only by the next SaveDataToPrefs.
        /// </summary>
        public static bool TryGetPhoto(int id, out TimelineData.PhotoData data)
        {
            foreach (TimelineData.PhotoData d in Instance.Data.photos)
            {
                if (d.id == id)
                {
                    data = d;
                    return true;
                }
            }
            data = null;
            return false;
        }
        
        /// <summary>
        /// Returns the first photo in list order whose content is not set; when it returns false,
        /// the 0 in photoId carries no meaning.
        /// </summary>
        public static bool TryGetEmptyPhotoId(out int photoId)
        {
            foreach (TimelineData.PhotoData d in Instance.Data.photos)
            {
                if (string.IsNullOrEmpty(d.contentId))
                {
                    photoId = d.id;
                    return true;
                }
            }
            photoId = 0;
            return false;
        }

        /// <summary>
        /// Builds a new list on each call, so a caller can change it without touching the stored
        /// data.
        /// </summary>
        public static List<int> GetPhotosIds()
        {
            List<int> ids = new List<int>();
            foreach (TimelineData.PhotoData data in Instance.Data.photos)
            {
                ids.Add(data.id);
            }
            return ids;
        }
        
        public static List<int> GetPhotosOfYouIds()
        {
            List<int> ids = new List<int>();
            foreach (TimelineData.PhotoData data in Instance.Data.photosOfYou)
            {
                ids.Add(data.id);
            }
            return ids;
        }
        
        public static List<string> GetPhotoContentIds()
        {
            return GetContentIds(Instance.Data.photos);
        }

        /// <summary>
        /// Returns the largest activationTime among photos of you, or 0 when there are none; for
        /// example stored times 100 and 250 give 250.
        /// </summary>
        public static long GetLastPhotoOfYouActivationTime()
        {
            long lastActivationTime = 0;
            if (Instance.Data.photosOfYou.Count == 0)
            {
                return lastActivationTime;
            }
            foreach (TimelineData.PhotoData data in Instance.Data.photosOfYou)
            {
                if (data.activationTime > lastActivationTime)
                {
                    lastActivationTime = data.activationTime;
                }
            }
            return lastActivationTime;
        }
        
        public static List<string> GetPhotoOfYouContentIds()
        {
            return GetContentIds(Instance.Data.photosOfYou);
        }

        /// <summary>
        /// Keeps list order, skips null or empty content ids, and keeps duplicates.
        /// </summary>
        private static List<string> GetContentIds(List<TimelineData.PhotoData> data)
        {
            List<string> ids = new List<string>();
            foreach (TimelineData.PhotoData photo in data)
            {
                if (!string.IsNullOrEmpty(photo.contentId))
                {
                    ids.Add(photo.contentId);
                }
            }
            return ids;
        }

        /// <summary>
        /// Overwrites any existing content without a check; passing null or an empty string makes
        /// the photo count as unpublished again. An unknown id returns false with no save and no
        /// event.
        /// </summary>
        public static bool TrySetPhotoContent(int photoId, string contentId)
        {
            foreach(TimelineData.PhotoData photo in Instance.Data.photos)
            {
                if (photo.id == photoId)
                {
                    photo.contentId = contentId;
                    Instance.SaveDataToPrefs();
                    Instance.NotifyPhotoContentAdded(photo);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Same as TrySetPhotoContent, applied to the photosOfYou list.
        /// </summary>
        public static bool TrySetPhotoOfYouContent(int photoOfYouId, string contentId)
        {
            foreach(TimelineData.PhotoData photo in Instance.Data.photosOfYou)
            {
                if (photo.id == photoOfYouId)
                {
                    photo.contentId = contentId;
                    Instance.SaveDataToPrefs();
                    Instance.NotifyPhotoOfYouContentAdded(photo);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every static member goes through this getter, so the first one to run triggers the load
        /// from PlayerPrefs.
        /// </summary>
        private TimelineData Data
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

        /// <summary>
        /// A delegate with no subscribers is null, and invoking it would throw, hence the null
        /// check here and in the other Notify methods.
        /// </summary>
        private void NotifyPhotoAdded(TimelineData.PhotoData newPhoto)
        {
            if (onPhotoAdded != null)
            {
                onPhotoAdded.Invoke(newPhoto);
            }
        }
        
        private void NotifyPhotoOfYouAdded(TimelineData.PhotoData newPhoto)
        {
            if (onPhotoOfYouAdded != null)
            {
                onPhotoOfYouAdded.Invoke(newPhoto);
            }
        }

        private void NotifyPhotoContentAdded(TimelineData.PhotoData newPhoto)
        {
            if (onPhotoContentAdded != null)
            {
                onPhotoContentAdded.Invoke(newPhoto);
            }
        }
        
        private void NotifyPhotoOfYouContentAdded(TimelineData.PhotoData newPhoto)
        {
            if (onPhotoOfYouContentAdded != null)
            {
                onPhotoOfYouContentAdded.Invoke(newPhoto);
            }
        }

        /// <summary>
        /// GetString returns an empty string when the key is missing, which leads to a new
        /// TimelineData instead of a parse.
        /// </summary>
        private TimelineData LoadDataFromPrefs()
        {
            string jsonData = PlayerPrefs.GetString(TIMELINE_DATA_PLAYERPREFS_KEY);
            if (!string.IsNullOrEmpty(jsonData))
            {
                return JsonUtility.FromJson<TimelineData>(jsonData);
            }
            return new TimelineData();
        }

        /// <summary>
        /// Serializes the whole object each time and calls PlayerPrefs.Save, so the change is
        /// written to disk at once rather than on application quit.
        /// </summary>
        private void SaveDataToPrefs()
        {
            string jsonData = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(TIMELINE_DATA_PLAYERPREFS_KEY, jsonData);
            PlayerPrefs.Save();
        }
    }
}
