/*
 * Serializable scenario for activating tops. Each item names a top id and the follower growth
 * needed to activate it. A ScriptableObject asset holds the scenario so it can be loaded from
 * Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.TopSelfies
{
    [Serializable]
    public class TopSelfiesScenario
    {
        #region public variables

        public List<ScenarioItem> tops;

        #endregion

        [Serializable]
        public class ScenarioItem
        {
            #region public variables

            public int topId;
            public float necessaryFollowersGrowth;

            #endregion
        }
    }

    public class TopSelfiesScenarioAsset : ScriptableObject
    {
        #region public variables

        public TopSelfiesScenario scenarioConfig;

        #endregion
    }
}
