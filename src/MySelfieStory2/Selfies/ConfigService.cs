/*
 * Static access point that answers selfie tuning questions (views growth, like attraction, comment
 * authors and prices, hashtags, share networks) from five config objects. Each config is loaded
 * lazily on first access: a ScriptableObject is read from Resources, its name and embedded config
 * are passed to RemoteConfigService.GetJsonObject, and the result is cached in a static field for
 * later calls. The public methods look up the selfie's section in that config and reduce it to a
 * number, a price or a new list. Nothing has to be set up first, but each Resources asset must
 * exist under its constant path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.RemoteConfig;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Social;

using RalmeNex.MySelfieStory2.CommentsAuthors;

namespace RalmeNex.MySelfieStory2.Selfies {

    public class ConfigService
    {
        /// <summary>
        /// These are Resources-relative names handed to Resources.Load, and each must match the
        /// asset that holds the bundled config.
        /// </summary>
        private const string SELFIE_JUST_PUBLISHED_ASSET_PATH = "SelfieJustPublishedConfigs";
        private const string SELFIE_LIKE_RATES_CONFIGS_ASSET_PATH = "SelfieLikeRatesConfigs";
        private const string SELFIE_HASHTAGS_ASSET_PATH = "SelfieHashtagsConfigs";
        private const string SELFIE_COMMENTS_ASSET_PATH = "SelfieCommentsConfigs";
        private const string SELFIE_SHARES_ASSET_PATH = "SelfieSharesConfigs";

        /// <summary>
        /// Each cache stays null until first use. The getters load only while the cache is null, so
        /// a null result from RemoteConfigService is requested again on the next access.
        /// </summary>
        private static SelfieJustPublishedConfigs justPublishedRates;
        private static SelfieLikeRatesConfigs likeRates;
        private static SelfieHashtagsConfigs hashtagConfigs;
        private static SelfieCommentsConfigs commentsConfigs;
        private static SelfieSharesConfigs sharesConfigs;

        private static SelfieJustPublishedConfigs JustPublishedRates
        {
            get
            {
                if (justPublishedRates == null)
                {
                    var asset = Resources.Load<SelfieJustPublishedConfigsAsset>(SELFIE_JUST_PUBLISHED_ASSET_PATH);
                    justPublishedRates = RemoteConfigService.GetJsonObject<SelfieJustPublishedConfigs>(asset.name, asset.config);
                }
                return justPublishedRates;
            }
        }

        private static SelfieLikeRatesConfigs LikeRates
        {
            get
            {
                if (likeRates == null)
                {
                    var asset = Resources.Load<SelfieLikeRatesConfigsAsset>(SELFIE_LIKE_RATES_CONFIGS_ASSET_PATH);
                    likeRates = RemoteConfigService.GetJsonObject<SelfieLikeRatesConfigs>(asset.name, asset.config);
                }
                return likeRates;
            }
        }

        private static SelfieHashtagsConfigs HashtagConfigs
        {
            get
            {
                if (hashtagConfigs == null)
                {
                    var asset = Resources.Load<SelfieHashtagsConfigsAsset>(SELFIE_HASHTAGS_ASSET_PATH);
                    hashtagConfigs = RemoteConfigService.GetJsonObject<SelfieHashtagsConfigs>(asset.name, asset.config);
                }
                return hashtagConfigs;
            }
        }

        private static SelfieCommentsConfigs CommentsConfigs
        {
            get
            {
                if (commentsConfigs == null)
                {
                    var asset = Resources.Load<SelfieCommentsConfigsAsset>(SELFIE_COMMENTS_ASSET_PATH);
                    commentsConfigs = RemoteConfigService.GetJsonObject<SelfieCommentsConfigs>(asset.name, asset.config);
                }
                return commentsConfigs;
            }
        }

        private static SelfieSharesConfigs SharesConfigs
        {
            get
            {
                if (sharesConfigs == null)
                {
                    var asset = Resources.Load<SelfieSharesConfigsAsset>(SELFIE_SHARES_ASSET_PATH);
                    sharesConfigs = RemoteConfigService.GetJsonObject<SelfieSharesConfigs>(asset.name, asset.config);
                }
                return sharesConfigs;
            }
        }

        public static SelfieConfig GetConfig(string selfieId)
        {
            // A new SelfieConfig is built on every call; nothing is cached here.
            return new SelfieConfig(selfieId);
        }

        public static string GetLevelIdForSelfie(string selfieId)
        {
            // Every occurrence of Selfie is replaced, so Selfie_12 becomes Level_12.
            return selfieId.Replace("Selfie", "Level");
        }

        public static List<string> GetLevelIdsForSelfies(List<string> selfieIds)
        {
            // Returns a new list in input order, with one level id for each selfie id.
            var levelIds = new List<string>();
            foreach (var selfieId in selfieIds)
            {
                levelIds.Add(GetLevelIdForSelfie(selfieId));
            }
            return levelIds;
        }

        public static float GetViewsGrowthForNewFeature(string id)
        {
            return JustPublishedRates.GetRateForSelfie(id);
        }

        public static int GetDurationForNewFeature(string id)
        {
            // The id is ignored: a single duration from the just-published config applies to every
            // selfie.
            return JustPublishedRates.justPublishedDurationMinutes;
        }

        public static float GetAttractionForSelfieRating(string id, int rating)
        {
            // rating is an integer LikesRating value; values outside Bronze to Gold give 0.
            return GetLikeAttractionForSelfie(id).GetRate(rating);
        }

        public static SelfieLikeRatesConfigs.LikeRatesConfig GetLikeAttractionForSelfie(string id)
        {
            return LikeRates.GetLikeRatesForSelfie(id);
        }

        public static List<AuthorId> GetAvailableCommentAuthorsForSelfie(string selfieId)
        {
            var commentsConfig = CommentsConfigs.GetCommentsConfigForSelfie(selfieId);
            var authors = new List<AuthorId>();
            // Authors are copied into a new list, so callers can change it without touching the
            // cached config.
            authors.AddRange(commentsConfig.availableAuthors);
            return authors;
        }

        public static float GetAttractionRateForAuthorFame(string selfieId, AuthorFame authorFame)
        {
            var commentsConfig = CommentsConfigs.GetCommentsConfigForSelfie(selfieId);
            return commentsConfig.fameRates.GetRate(authorFame);
        }

        public static WalletMoney GetPriceForSelfieAuthorFame(string selfieId, AuthorFame authorFame, int publishedCommentsCount)
        {
            var commentsConfig = CommentsConfigs.GetCommentsConfigForSelfie(selfieId);
            var basePrice = commentsConfig.famePrices.GetPrice(authorFame);
            // The price grows geometrically with the comments already published: base 100,
            // priceRate 1.5 and two comments give round(100 × 2.25) = 225. With zero comments the
            // base amount comes back unchanged, and the currency is always taken from the base
            // price.
            var priceAmount = Mathf.RoundToInt(basePrice.Amount * Mathf.Pow(commentsConfig.priceRate, publishedCommentsCount));
            return new WalletMoney(basePrice.CurrencyId, priceAmount);
        }

        public static List<HashtagId> GetAvailableHashtagsForSelfie(string selfieId)
        {
            // Hashtag configs have no default section, so the selfie id must be listed there for
            // this method and the other hashtag methods below.
            var hashtagsConfig = HashtagConfigs.GetHashtagsConfigForSelfie(selfieId);
            var availableHashtags = new List<HashtagId>();
            foreach(var config in hashtagsConfig.availableHashtags)
            {
                availableHashtags.Add(config.id);
            }
            return availableHashtags;
        }

        public static HashtagRelevance GetRelevanceForSelfieHashtag(string selfieId, HashtagId hashtagId)
        {
            var hashtagsConfig = HashtagConfigs.GetHashtagsConfigForSelfie(selfieId);
            return hashtagsConfig.GetRelevanceForHashtag(hashtagId);
        }

        public static float GetViewsGrowthForSelfieHashtag(string selfieId, HashtagId hashtagId)
        {
            var hashtagsConfig = HashtagConfigs.GetHashtagsConfigForSelfie(selfieId);
            // A hashtag not listed for the selfie resolves to Idle and so to a rate of 0.
            return hashtagsConfig.relevanceRate.GetRate(hashtagsConfig.GetRelevanceForHashtag(hashtagId));
        }

        public static WalletMoney GetPriceForSelfieHashtag(string selfieId)
        {
            var hashtagsConfig = HashtagConfigs.GetHashtagsConfigForSelfie(selfieId);
            return hashtagsConfig.price;
        }

        public static float GetViewsGrowthRateForSelfieShare(string selfieId, SocialNetworkType networkId)
        {
            var networkConfig = SharesConfigs.GetNetworkRatesForSelfie(selfieId);
            // The first entry for the network wins; a network not listed for the selfie gives 0.
            foreach (var network in networkConfig.networks)
            {
                if (network.network == networkId)
                {
                    return network.rate;
                }
            }
            return 0;
        }
        
        public static List<SocialNetworkType> GetAvailableNetworksForSelfieShare(string selfieId)
        {
            var networkConfig = SharesConfigs.GetNetworkRatesForSelfie(selfieId);
            var networks = new List<SocialNetworkType>();
            // Networks are returned in config order, including duplicates if the config lists a
            // network twice.
            foreach (var network in networkConfig.networks)
            {
                networks.Add(network.network);
            }
            return networks;
        }
    }
}
