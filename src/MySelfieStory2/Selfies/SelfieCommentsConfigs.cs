/*
 * Serializable comment tuning per selfie: a views-attraction rate and a base price for each author
 * fame level, the authors that may comment, and a price growth factor. Each section applies to a
 * list of selfie ids. The lookup returns the first section that names the selfie, or the default
 * section otherwise. The ScriptableObject wrapper lets the whole structure be stored as an asset
 * and loaded from Resources.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Selfies
{
    [Serializable]
    public class SelfieCommentsConfigs
    {
        [Serializable]
        public class CommentsConfig
        {
            [Serializable]
            public struct AuthorFameRate
            {
                public float lowFameRate;
                public float mediumFameRate;
                public float highFameRate;
                public float superStarFameRate;

                /// <summary>
                /// Fame levels map to fields by rank: SuperStar to superStar, Popular to high,
                /// WellKnown to medium and JustFriend to low; any other value gives 0.
                /// </summary>
                public float GetRate(AuthorFame fame)
                {
                    switch (fame)
                    {
                        case AuthorFame.SuperStar:
                            return superStarFameRate;
                        case AuthorFame.Popular:
                            return highFameRate;
                        case AuthorFame.WellKnown:
                            return mediumFameRate;
                        case AuthorFame.JustFriend:
                            return lowFameRate;
                        default:
                            return 0;
                    }
                }
            }

            [Serializable]
            public class AuthorFamePrice
            {
                public WalletMoney lowFamePrice;
                public WalletMoney mediumFamePrice;
                public WalletMoney highFamePrice;
                public WalletMoney superStarFamePrice;

                public WalletMoney GetPrice(AuthorFame fame)
                {
                    switch (fame)
                    {
                        case AuthorFame.SuperStar:
                            return superStarFamePrice;
                        case AuthorFame.Popular:
                            return highFamePrice;
                        case AuthorFame.WellKnown:
                            return mediumFamePrice;
                        case AuthorFame.JustFriend:
                            return lowFamePrice;
                        default:
                            // An unknown fame level costs zero coins instead of failing.
                            return new WalletMoney(WalletMoneyType.Coins, 0);
                    }
                }
            }

            public AuthorFameRate fameRates;
            public AuthorFamePrice famePrices;
            public List<AuthorId> availableAuthors;
            /// <summary>
            /// Base of the exponential price growth per published comment; it is 1.5 unless the
            /// serialized data sets another value.
            /// </summary>
            public float priceRate = 1.5f;
        }

        [Serializable]
        public class SelfieCommentsConfig
        {
            public List<string> selfieIds;
            public CommentsConfig config;
        }

        public CommentsConfig defaultConfig;
        public List<SelfieCommentsConfig> selfieComments;

        public CommentsConfig GetCommentsConfigForSelfie(string selfieId)
        {
            // Entries are checked in list order, so a selfie listed in two entries gets the first
            // one.
            foreach (var config in selfieComments)
            {
                if (config.selfieIds.Contains(selfieId))
                {
                    return config.config;
                }
            }
            return defaultConfig;
        }
    }

    public class SelfieCommentsConfigsAsset : ScriptableObject
    {
        public SelfieCommentsConfigs config;
    }
}
