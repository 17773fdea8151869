/*
 * Defines the serializable promotion scenario: the ordered regular and premium promotion ids, the
 * cap on shown regular promotions, and the attention threshold in minutes. It also defines the
 * ScriptableObject that holds the bundled default.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.RemoteConfig;

namespace RalmeNex.MySelfieStory2.Promotions
{
    [System.Serializable]
    public class PromotionScenario
    {
        public List<ScenarioItem> promotions;
        public List<ScenarioItem> premiumPromotions;
        /// <summary>
        /// Read by the store as the most regular promotions it lists.
        /// </summary>
        public int activePromotionsCount = 5;
        /// <summary>
        /// The attention view model multiplies this by 60 to get seconds.
        /// </summary>
        public int unlockSelfieAttentionMinutes = 10;


        [System.Serializable]
        public struct ScenarioItem
        {
            public int promotionId;
        }
    }

    public class PromotionScenarioAsset : ScriptableObject
    {
        public PromotionScenario scenarioConfig;
    }


}
