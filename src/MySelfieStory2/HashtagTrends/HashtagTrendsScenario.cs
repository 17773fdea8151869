/*
 * Serializable unlock scenario: each item pairs a trend id with the comments count needed to
 * unlock it, and Id just returns trendId.
 */
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    [System.Serializable]
    public class HashtagTrendsScenario {
        [System.Serializable]
        public class ScenarioItem {
            public int trendId;
            public int commentsCountToUnlock;

            public int Id {
                get { return trendId;}
            }
        }

        public List<ScenarioItem> trends;
    }
}
