/*
 * Maintains the likes locker. An existing lock stays while any target selfie still lacks likes;
 * otherwise it is removed and logged. A new lock on random selfies is registered once enough
 * selfies lack likes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.LikesLocker {
    public class ScenarioService {
        private const string CONFIG_ASSET_PATH = "LikesLockerConfig";

        private static LikesLockerConfig likesLockerConfig;

        private static LikesLockerConfig LikesLockerConfig {
            get {
                if (likesLockerConfig == null) {
                    LikesLockerConfigAsset asset = Resources.Load<LikesLockerConfigAsset>(CONFIG_ASSET_PATH);
                    likesLockerConfig = RemoteConfigService.GetJsonObject(asset.name, asset.config, null);
                }

                return likesLockerConfig;
            }
        }

        public static void UpdateLocker(List<string> selfieWithEmptyLikes) {
            // One target still without likes keeps the whole lock in place and ends the call.
            if (DataService.TargetSelfies.Count > 0) {
                foreach (string selfieId in DataService.TargetSelfies) {
                    if (selfieWithEmptyLikes.Contains(selfieId)) {
                        return;
                    }
                }

                DataService.RemoveLocker();
                ExternalAnalytics.LogLikeLockerDeactivated();
            }

            if (selfieWithEmptyLikes.Count < LikesLockerConfig.selfieWithEmptyLikesCount) {
                return;
            }

            // Example: 6 empty selfies with the threshold at 5 are shuffled, and the first min(6,
            // 3) = 3 become targets. The count 3 is a constant, not read from remote config.
            List<string> availableSelfieIds = selfieWithEmptyLikes.OrderBy(a => Guid.NewGuid()).ToList();
            int targetSelfiesCount = Mathf.Min(availableSelfieIds.Count, LikesLockerConfig.targetSelfiesCount);

            DataService.RegisterSelfieLocker(availableSelfieIds.GetRange(0, targetSelfiesCount));
            ExternalAnalytics.LogLikeLockerActivated();
        }
    }
}
