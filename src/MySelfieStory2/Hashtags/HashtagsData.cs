/*
 * Serializable save data for hashtag packs: a list of HashtagPackData entries, each pairing a pack
 * id with an activation time.
 */
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Hashtags {
    [System.Serializable]
    public class HashtagsData {
        public List<HashtagPackData> hashtagPacks = new List<HashtagPackData>();
    }

    [System.Serializable]
    public struct HashtagPackData {
        public int id;
        public long activationTime;

        public HashtagPackData(int id, long activationTime) {
            this.id = id;
            this.activationTime = activationTime;
        }
    }
}
