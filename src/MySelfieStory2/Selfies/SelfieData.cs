/*
 * Stored record of one published selfie: its id, its publish time, and the likes, hashtags,
 * comments and shares applied to it, each kept as a small struct with a timestamp. Every struct
 * has a holdded flag marked NonSerialized, so the flag exists only in memory and is false after
 * loading. Unhold returns a copy with the flag cleared and leaves the original value as it was.
 * Clone gives a SelfieData with new lists, and SelfiesData wraps the list of all selfies for
 * serialization.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public class SelfieData
    {
        [Serializable]
        public struct SelfieLikesData
        {
            public int likesCount;
            public int rating;
            public long attemptTime;
            /// <summary>
            /// NonSerialized keeps this flag out of saved data.
            /// </summary>
            [NonSerialized]
            public bool holdded;

            /// <summary>
            /// These are structs, so the returned copy must be written back into its list for the
            /// cleared flag to take effect.
            /// </summary>
            public SelfieLikesData Unhold()
            {
                return new SelfieLikesData()
                {
                    likesCount = likesCount,
                    rating = rating,
                    attemptTime = attemptTime,
                    holdded = false
                };
            }
        }

        [Serializable]
        public struct SelfieHashtagData
        {
            public int id;
            public long publishTime;
            [NonSerialized]
            public bool holdded;

            public SelfieHashtagData Unhold()
            {
                return new SelfieHashtagData()
                {
                    id = id,
                    publishTime = publishTime,
                    holdded = false
                };
            }
        }

        [Serializable]
        public struct SelfieCommentData
        {
            public int authorId;
            public int commentId;
            public long publishTime;
            [NonSerialized]
            public bool holdded;

            public SelfieCommentData Unhold()
            {
                return new SelfieCommentData()
                {
                    authorId = authorId,
                    commentId = commentId,
                    publishTime = publishTime,
                    holdded = false
                };
            }
        }

        [Serializable]
        public struct SelfieShareData
        {
            public int networkId;
            public long publishTime;
            [NonSerialized]
            public bool holdded;

            public SelfieShareData Unhold()
            {
                return new SelfieShareData()
                {
                    networkId = networkId,
                    publishTime = publishTime,
                    holdded = false
                };
            }
        }

        public string id;
        public long publishedTime;
        /// <summary>
        /// The initializers give a new selfie empty lists; Clone replaces them with its own copies.
        /// </summary>
        public List<SelfieLikesData> likes = new List<SelfieLikesData>();
        public List<SelfieHashtagData> hashtags = new List<SelfieHashtagData>();
        public List<SelfieCommentData> comments = new List<SelfieCommentData>();
        public List<SelfieShareData> shares = new List<SelfieShareData>();

        public SelfieData(string id, long publishedTime)
        {
            this.id = id;
            this.publishedTime = publishedTime;
        }

        public SelfieData Clone()
        {
            // The elements are structs, so adding them copies each value, and changes to the
            // clone's items or lists never reach this instance. The holdded flags are copied as
            // they are.
            List<SelfieLikesData> likes = new List<SelfieLikesData>();
            foreach (var like in this.likes)
            {
                likes.Add(like);
            }
            List<SelfieHashtagData> hashtags = new List<SelfieHashtagData>();
            foreach (var hashtag in this.hashtags)
            {
                hashtags.Add(hashtag);
            }
            List<SelfieCommentData> comments = new List<SelfieCommentData>();
            foreach (var comment in this.comments)
            {
                comments.Add(comment);
            }
            List<SelfieShareData> shares = new List<SelfieShareData>();
            foreach (var share in this.shares)
            {
                shares.Add(share);
            }
            // The object initializer runs after the constructor and swaps the empty lists the
            // constructor created for the copies.
            return new SelfieData(id, publishedTime)
            {
                likes = likes,
                hashtags = hashtags,
                comments = comments,
                shares = shares
            };
        }
    }

    [Serializable]
    public class SelfiesData
    {
        /// <summary>
        /// Wraps the list in a class so that all selfies serialize as a single object.
        /// </summary>
        public List<SelfieData> selfieList = new List<SelfieData>();
    }
}
