/*
 * Serializable performance tuning: a minimum followers growth and a weight per selfie id, plus one
 * shared tolerance that defaults to 0.8, stored through a ScriptableObject asset. The code here
 * only holds this data; it does no lookup or calculation itself.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public struct SelfiePerformanceConfig
    {
        public string selfieId;
        public float minFollowersGrowth;
        public float weight;

        public SelfiePerformanceConfig(string selfieId, float minFollowersGrowth, float weight)
        {
            this.selfieId = selfieId;
            this.minFollowersGrowth = minFollowersGrowth;
            this.weight = weight;
        }
    }

    [Serializable]
    public class SelfiePerformanceConfigs
    {
        public List<SelfiePerformanceConfig> performances;
        public float tolerance = 0.8f;
    }

    public class SelfiePerformanceConfigsAsset : ScriptableObject
    {
        public SelfiePerformanceConfigs config;
    }
}
