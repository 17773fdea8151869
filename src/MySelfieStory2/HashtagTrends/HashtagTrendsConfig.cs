/*
 * Serializable trend settings, one entry per trend id: the hashtags that qualify a post, a views
 * growth rate and a duration in minutes.
 */
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Hashtags;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    [System.Serializable]
    public class HashtagTrendsConfig {
        [System.Serializable]
        public class TrendConfig {
            public int trendId;
            public List<HashtagId> necessaryHashtags;
            public float viewsGrowthRate;
            public int durationMinutes;
        }

        public List<TrendConfig> trends;
    }
}
