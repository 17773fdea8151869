/*
 * Serializable share tuning: for a selfie, the social networks it can be shared to, each with a
 * views-growth rate. Each section covers a list of selfie ids, and the lookup falls back to
 * defaultRates when no section names the selfie. The ScriptableObject wrapper stores the structure
 * as a Resources asset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RalmeNex.Social;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public class SelfieSharesConfigs
    {
        [Serializable]
        public class SharesConfig
        {
            [Serializable]
            public struct SelfieShareConfig
            {
                public SocialNetworkType network;
                public float rate;
            }

            public List<SelfieShareConfig> networks;
        }

        [Serializable]
        public class SelfieSharesConfig
        {
            public List<string> selfieIds;
            public SharesConfig networkRates;
        }

        public SharesConfig defaultRates;
        public List<SelfieSharesConfig> selfieRates;

        public SharesConfig GetNetworkRatesForSelfie(string selfieId)
        {
            // Sections are scanned in order and the first that contains the id is used, so
            // overlapping id lists resolve to the earlier section.
            foreach (var selfieConfig in selfieRates)
            {
                if (selfieConfig.selfieIds.Contains(selfieId))
                {
                    return selfieConfig.networkRates;
                }
            }
            return defaultRates;
        }
    }

    public class SelfieSharesConfigsAsset : ScriptableObject
    {
        public SelfieSharesConfigs config;
    }
}
