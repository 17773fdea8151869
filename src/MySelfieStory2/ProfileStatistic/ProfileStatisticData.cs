/*
 * Holds the serializable profile statistics: a start time, a last-update time, follower totals and
 * one views record per selfie. Fields marked NonSerialized, the growth rates and attraction, are
 * not saved, so after loading they start at 0 until something computes them again.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.ProfileStatistic
{
    [Serializable]
    public class ProfileStatisticData
    {
        public long initialTime;
        public long updatedTime;
        public FollowersStatistic followers = new FollowersStatistic();
        public List<SelfieStatistic> selfies = new List<SelfieStatistic>();

        public ProfileStatisticData(long initialTime)
        {
            // A new record starts with no elapsed span, because updatedTime equals initialTime.
            updatedTime = initialTime;
            this.initialTime = initialTime;
        }
    }

    [Serializable]
    public class FollowersStatistic
    {
        public float amount;
        /// <summary>
        /// This is not saved; after loading it is 0 until it is recalculated.
        /// </summary>
        [NonSerialized]
        public float growth;
        public int additionalCount = 1;
    }

    [Serializable]
    public class SelfieStatistic
    {
        public string selfieId;
        public float viewsAmount;
        [NonSerialized]
        public float viewsGrowth;
        [NonSerialized]
        public float attraction;
        [NonSerialized]
        public float followersGrowth;

        public SelfieStatistic(string selfieId)
        {
            this.selfieId = selfieId;
        }

        /// <summary>
        /// Returns a separate object with every field copied, including the non-saved ones. Because
        /// each field is a value type or a string, later edits to the copy never reach the
        /// original.
        /// </summary>
        public SelfieStatistic Clone()
        {
            return new SelfieStatistic(selfieId)
            {
                selfieId = selfieId,
                viewsAmount = viewsAmount,
                viewsGrowth = viewsGrowth,
                attraction = attraction,
                followersGrowth = followersGrowth
            };
        }
    }
}
