/*
 * Serializable shape of the top-selfie settings. It is a list of entries, each tying a top id to a
 * selfie id with a views growth and a duration in minutes. A ScriptableObject asset holds one such
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.TopSelfies
{
    [Serializable]
    public class TopSelfieConfigs
    {
        #region public variables

        public List<TopSelfieConfig> topSelfies;

        #endregion
    }

    [Serializable]
    public class TopSelfieConfig
    {
        #region public variables

        public int id;
        public string selfieId;
        public float viewsGrowth;
        public int durationMinutes;

        #endregion
    }

    public class TopSelfieConfigsAsset : ScriptableObject
    {
        #region public variables

        public TopSelfieConfigs config;

        #endregion
    }
}
