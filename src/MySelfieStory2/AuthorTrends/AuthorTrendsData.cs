/*
 * Serializable record of unlocked trends, each stored as a trend id plus an activation time held
 * as a long.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
    [Serializable]
    public class AuthorTrendsData
    {
        public List<AuthorTrendData> unlockedTrends = new List<AuthorTrendData>();
    }

    [Serializable]
    public struct AuthorTrendData
    {
        public int id;
        public long activationTime;

        public AuthorTrendData(int id, long activationTime) {
			this.id = id;
			this.activationTime = activationTime;
		}
	}

}
