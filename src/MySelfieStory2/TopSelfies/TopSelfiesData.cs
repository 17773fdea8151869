/*
 * Serializable record of activated tops. Each entry pairs a top id with an activation time stored
 * as a long. The list starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.TopSelfies
{
    [Serializable]
    public class TopSelfiesData
    {
        #region public variables

        public List<TopSelfieData> topSelfies = new List<TopSelfieData>();

        #endregion
    }

    [Serializable]
    public struct TopSelfieData
    {
        #region constructors

        public TopSelfieData(int id, long activationTime)
        {
            this.id = id;
            this.activationTime = activationTime;
        }

        #endregion

        #region public variables

        public int id;
        public long activationTime;

        #endregion
    }
}
