/*
 * Serializable saved timeline state. It holds two lists of PhotoData records, one for photos and
 * one for photos of you, and each record keeps a photo id, an activation time and a content id.
 * The field initializers give a new instance empty lists rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Timeline
{
    [Serializable]
    public class TimelineData
    {
        [Serializable]
        public class PhotoData
        {
            public int id;
            public long activationTime;
            public string contentId;

            /// <summary>
            /// contentId is not set here and stays null until assigned separately.
            /// </summary>
            public PhotoData(int id, long activationTime)
            {
                this.id = id;
                this.activationTime = activationTime;
            }
        }
        
        public List<PhotoData> photos = new List<PhotoData>();
        public List<PhotoData> photosOfYou = new List<PhotoData>();
    }
}
