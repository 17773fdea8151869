/*
 * Serializable unlock scenario giving, for each trend id, the hashtag count at which that trend
 * unlocks.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
    [Serializable]
    public class AuthorTrendsScenario
    {
        [Serializable]
        public class ScenarioItem
        {
            public int trendId;
            public int hashtagsCountToUnlock;
        }

        public List<ScenarioItem> trends;
    }
}
