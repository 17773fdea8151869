/*
 * Serializable hashtag tuning per selfie: the hashtags offered, each with a relevance, a
 * views-growth rate for each relevance level, and the price of adding a hashtag. Unlike the other
 * selfie configs, each section names exactly one selfie id and there is no default, so a lookup
 * for a selfie that is not listed returns null. The ScriptableObject wrapper stores the structure
 * as a Resources asset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public class SelfieHashtagsConfigs
    {
        [Serializable]
        public class HashtagsConfig
        {
            [Serializable]
            public struct RelevanceRate
            {
                public float lowRelevanceRate;
                public float mediumRelevanceRate;
                public float highRelevanceRate;

                /// <summary>
                /// Idle, which marks a hashtag not offered for the selfie, and any unknown
                /// relevance both give 0.
                /// </summary>
                public float GetRate(HashtagRelevance relevance)
                {
                    switch (relevance)
                    {
                        case HashtagRelevance.High:
                            return highRelevanceRate;
                        case HashtagRelevance.Medium:
                            return mediumRelevanceRate;
                        case HashtagRelevance.Low:
                            return lowRelevanceRate;
                        case HashtagRelevance.Idle:
                            return 0;
                        default:
                            return 0;
                    }
                }
            }

            [Serializable]
            public class HashtagConfig
            {
                public HashtagId id;
                public HashtagRelevance relevance;
            }

            public RelevanceRate relevanceRate;
            public List<HashtagConfig> availableHashtags;
            public WalletMoney price;

            public HashtagRelevance GetRelevanceForHashtag(HashtagId hashtagId)
            {
                // The first match in list order wins; a hashtag id missing from the list is
                // reported as Idle.
                foreach (var hashtag in availableHashtags)
                {
                    if (hashtag.id == hashtagId)
                    {
                        return hashtag.relevance;
                    }
                }
                return HashtagRelevance.Idle;
            }
        }

        [Serializable]
        public class SelfieHashtagsConfig
        {
            public string selfieId;
            public HashtagsConfig config;
        }

        public List<SelfieHashtagsConfig> selfieHashtags;

        public HashtagsConfig GetHashtagsConfigForSelfie(string selfieId)
        {
            foreach (var selfieConfig in selfieHashtags)
            {
                // Selfie ids are compared with exact string equality, so case must match.
                if (selfieConfig.selfieId == selfieId)
                {
                    return selfieConfig.config;
                }
            }
            return null;
        }
    }

    public class SelfieHashtagsConfigsAsset : ScriptableObject
    {
        public SelfieHashtagsConfigs config;
    }
}
