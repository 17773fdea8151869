/*
 * Unlocks hashtag packs whose selfie threshold is met but which DataService does not yet list as
 * unlocked. DataService is called only when at least one such pack exists.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeNex.MySelfieStory2.Hashtags {
    public class ScenarioService {
        public static void UpdateHashtagPacks(int selfiesCount) {
            List<int> unlockedHashtagPackIds = DataService.GetUnlockedHashtagPackIds();
            List<int> availablePackIds = new List<int>();
            foreach (HashtagsScenario.HashtagPack pack in  ConfigService.GetAvailableHashtagPacks(selfiesCount)) {
                if (!unlockedHashtagPackIds.Contains(pack.id)) {
                    availablePackIds.Add(pack.id);
                }
            }

            if (availablePackIds.Count > 0) {
                DataService.UnlockHashtagPacks(availablePackIds);
            }
        }
    }
}
