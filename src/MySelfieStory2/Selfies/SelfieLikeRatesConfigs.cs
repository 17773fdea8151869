/*
 * Serializable like-attraction rates per selfie, with one rate each for the Bronze, Silver and
 * Gold like ratings. Each section covers a list of selfie ids, and defaultRates is used when no
 * section names the selfie. LikeRatesConfig is a struct, so every lookup returns a copy. The
 * ScriptableObject wrapper stores the whole structure as a Resources asset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public class SelfieLikeRatesConfigs
    {
        [Serializable]
        public struct LikeRatesConfig
        {
            /// <summary>
            /// Empty is 0, Bronze 1, Silver 2 and Gold 3; the int overload of GetRate depends on
            /// these values.
            /// </summary>
            public enum LikesRating
            {
                Empty,
                Bronze,
                Silver,
                Gold
            }
            public float bronzeRatingRate;
            public float silverRatingRate;
            public float goldRatingRate;

            public float GetRate(int rating)
            {
                // Stored ratings are plain ints: 2 selects the Silver rate, while 0 or any value
                // outside 1 to 3 gives 0.
                switch (rating)
                {
                    case (int)LikesRating.Bronze:
                        return bronzeRatingRate;
                    case (int)LikesRating.Silver:
                        return silverRatingRate;
                    case (int)LikesRating.Gold:
                        return goldRatingRate;
                    default:
                        return 0;
                }
            }

            public float GetRate(LikesRating rating)
            {
                switch (rating)
                {
                    case LikesRating.Bronze:
                        return bronzeRatingRate;
                    case LikesRating.Silver:
                        return silverRatingRate;
                    case LikesRating.Gold:
                        return goldRatingRate;
                    case LikesRating.Empty:
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        [Serializable]
        public class SelfieLikeRatesConfig
        {
            public List<string> selfieIds;
            public LikeRatesConfig rates;
        }

        public LikeRatesConfig defaultRates;
        public List<SelfieLikeRatesConfig> selfieRates;

        public LikeRatesConfig GetLikeRatesForSelfie(string selfieId)
        {
            // Sections are checked in list order, and the first one that contains the id wins.
            foreach (var selfieConfig in selfieRates)
            {
                if (selfieConfig.selfieIds.Contains(selfieId))
                {
                    return selfieConfig.rates;
                }
            }
            return defaultRates;
        }
    }

    public class SelfieLikeRatesConfigsAsset : ScriptableObject
    {
        public SelfieLikeRatesConfigs config;
    }
}
