/*
 * ScriptableObject holding trend settings that are loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    public class HashtagTrendsConfigAsset : ScriptableObject {
        public HashtagTrendsConfig config;
    }
}
