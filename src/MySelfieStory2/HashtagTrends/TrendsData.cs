/*
 * Serializable save data for unlocked trends: a nextId value plus a list of TrendData, each
 * holding its own id, the configured trend id and an activation time.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.HashtagTrends {
    [System.Serializable]
    public class TrendsData {
        public int nextId;
        public List<TrendData> unlockedTrends = new List<TrendData>();
    }

    [System.Serializable]
    public struct TrendData {
        public int id;
        public int trendId;
        public long activationTime;

        public TrendData(int id, int trendId, long activationTime) {
            this.id = id;
            this.trendId = trendId;
            this.activationTime = activationTime;
        }
    }
}
