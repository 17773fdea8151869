/*
 * ScriptableObject holding the trend unlock scenario loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    public class HashtagTrendsScenarioAsset : ScriptableObject {
        public HashtagTrendsScenario scenarioConfig;
    }
}
