/*
 * Serializable shape of the timeline scenario. Regular photos carry a follower threshold and a
 * wallet unlock price. Photos of you carry a minutes value. Each is tied to a selfie id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.RemoteConfig;

namespace RalmeNex.MySelfieStory2.Timeline
{
    [Serializable]
    public class TimelineScenario
    {
        [Serializable]
        public class PhotoConfig
        {
            public int id;
            public string selfieId;
            /// <summary>
            /// Compared with the player's follower count by at-or-below in GetAvailablePhotoIds.
            /// </summary>
            public int followersCount;
            public WalletMoney unlockPrice;
        }

        [Serializable]
        public class PhotoOfYouConfig
        {
            public int id;
            public string selfieId;
            public int timeMinutes;
        }


        //Json params
        public List<PhotoConfig> photos;
        /// <summary>
        /// Searched by id and by selfie id through the same first-match scans as photos.
        /// </summary>
        public List<PhotoOfYouConfig> photosOfYou;
    }
}
