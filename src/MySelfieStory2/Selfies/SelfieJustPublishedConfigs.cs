/*
 * Serializable config for the boost a newly published selfie gets: one duration in minutes shared
 * by all selfies (30 unless the data sets another value) and a views-growth rate per selfie id,
 * stored through a ScriptableObject asset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RalmeNex.MySelfieStory2.Promotions;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public class SelfieJustPublishedConfigs
    {
        [Serializable]
        public struct SelfieJustPublishedConfig
        {
            public string selfieId;
            public float rate;
        }

        public int justPublishedDurationMinutes = 30;
        public List<SelfieJustPublishedConfig> selfieRates;

        public float GetRateForSelfie(string selfieId)
        {
            // The first matching id wins; a selfie that is not listed gets a rate of 0.
            foreach(var config in selfieRates)
            {
                if(config.selfieId == selfieId)
                {
                    return config.rate;
                }
            }
            return 0;
        }
    }

    public class SelfieJustPublishedConfigsAsset : ScriptableObject
    {
        public SelfieJustPublishedConfigs config;
    }
}
