/*
 * Reads the hashtag pack scenario once from a Resources asset, passes it through
 * RemoteConfigService.GetJsonObject and caches it statically. Pack and unlock questions are
 * answered by scanning its packs in configured order. Titles and relevance labels come from
 * LocalizationManager, keyed by the enum's numeric value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using RalmeNex.Localization;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Hashtags {
    public class ConfigService {
        private const string HASHTAGS_SCENARIO_ASSET_PATH = "HashtagsScenario";

        private static HashtagsScenario hashtagsScenario;

        public static HashtagsScenario HashtagsScenario {
            get {
                if (hashtagsScenario == null) {
                    HashtagsScenarioAsset asset = Resources.Load<HashtagsScenarioAsset>(HASHTAGS_SCENARIO_ASSET_PATH);
                    hashtagsScenario = RemoteConfigService.GetJsonObject(asset.name, asset.scenarioConfig, null);
                }

                return hashtagsScenario;
            }
        }

        public static string GetHashtagTitle(HashtagId id) {
            // The enum name goes in as the second argument, and the result is prefixed with "#".
            return string.Format("#{0}", LocalizationManager.GetTranslation(Terms.Hashtag((int)id), id.ToString()));
        }

        public static string GetHashtagRelevanceText(HashtagRelevance relevanceId) {
            return LocalizationManager.GetTranslation(Terms.HashtagRelevance((int)relevanceId), relevanceId.ToString());
        }

        public static int GetSelfiesCountToUnlock(HashtagId id) {
            foreach (HashtagsScenario.HashtagPack pack in HashtagsScenario.hashtagPacks) {
                // The first pack listing the hashtag decides; a hashtag in no pack yields 0.
                if (pack.hashtags.Contains(id)) {
                    return pack.selfieCountToUnlock;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns every pack whose threshold is met, already unlocked ones included. With
        /// selfiesCount 10, packs needing 0 and 10 are returned, but one needing 11 is not.
        /// </summary>
        public static List<HashtagsScenario.HashtagPack> GetAvailableHashtagPacks(int selfiesCount) {
            List<HashtagsScenario.HashtagPack> packs = new List<HashtagsScenario.HashtagPack>();
            foreach (HashtagsScenario.HashtagPack pack in HashtagsScenario.hashtagPacks) {
                if (pack.selfieCountToUnlock <= selfiesCount) {
                    packs.Add(pack);
                }
            }

            return packs;
        }

        public static int GetHashtagPackId(HashtagId hashtagId) {
            foreach (HashtagsScenario.HashtagPack pack in HashtagsScenario.hashtagPacks) {
                if (pack.hashtags.Contains(hashtagId)) {
                    return pack.id;
                }
            }

            return 0;
        }

        /// <summary>
        /// Hashtags are appended pack by pack in configured order, so a hashtag listed in two
        /// requested packs appears twice. An empty packIds gives an empty list.
        /// </summary>
        public static List<HashtagId> GetHashtags(List<int> packIds) {
            List<HashtagId> hashtags = new List<HashtagId>();
            foreach (HashtagsScenario.HashtagPack pack in HashtagsScenario.hashtagPacks) {
                if (packIds.Contains(pack.id)) {
                    hashtags.AddRange(pack.hashtags);
                }
            }

            return hashtags;
        }
    }
}
