/*
 * Maps a selfie id to two image locations: a small local file under the Android folder in Unity's
 * streaming assets, and a large file under the Android remote root. Both lowercase the id and add
 * a size suffix.
 */
using System.IO;
using UnityEngine;
namespace RalmeNex.MySelfieStory2.Selfies
{
    public class SelfieConfig
    {

        public static readonly string iOSLocalRootUrl = "iOS/SophiesPhotos/";
        public static readonly string androidLocalRootUrl = "Android/SophiesPhotos/";
        public static readonly string iOSRemoteRootUrl = "https://photos.example/iOS/SophiesPhotos/";
        public static readonly string androidRemoteRootUrl = "https://photos.example/Android/SophiesPhotos/";

        /// <summary>
        /// Id is set only here; a null id makes both image properties throw when read, from
        /// ToLower.
        /// </summary>
        public SelfieConfig(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
        public string ImageId
        {
            get { return Id; }
        }

        string SmallImageRootUrl
        {
            get { return Path.Combine(Application.streamingAssetsPath, androidLocalRootUrl); }
        }

        string LargeImageRootUrl
        {
            get { return androidRemoteRootUrl; }
        }

        public string SmallImageUrl
        {
            get { return Path.Combine(SmallImageRootUrl, ImageId.ToLower() + "_256"); }
        }

        public string LargeImageUrl
        {
            // The root ends in a slash, so Path.Combine adds no separator: id "Beach" yields the
            // remote root followed by "beach_1024".
            get { return Path.Combine(LargeImageRootUrl, ImageId.ToLower() + "_1024"); }
        }
    }

}
