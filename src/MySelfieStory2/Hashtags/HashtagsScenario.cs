/*
 * Serializable hashtag scenario: packs, each with an id, its hashtags and the selfie count that
 * unlocks it.
 */
using System.Collections.Generic;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.FollowerBoosters;

namespace RalmeNex.MySelfieStory2.Hashtags {
    [System.Serializable]
    public class HashtagsScenario {
        [System.Serializable]
        public class HashtagPack {
            public int id;
            public List<HashtagId> hashtags;
            public int selfieCountToUnlock;
        }

        public List<HashtagPack> hashtagPacks;
    }
}
