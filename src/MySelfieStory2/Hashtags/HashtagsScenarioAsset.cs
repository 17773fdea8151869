/*
 * ScriptableObject holding the hashtag scenario loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Hashtags {
    public class HashtagsScenarioAsset : ScriptableObject {
        public HashtagsScenario scenarioConfig;
    }
}
