/*
 * Defines the serializable shape of the promotion config: a list of entries, each with an id,
 * views growth rate, duration in minutes, price and content type. It also defines the asset that
 * holds the bundled default.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.RemoteConfig;

namespace RalmeNex.MySelfieStory2.Promotions
{
    [System.Serializable]
    public class PromotionConfigs
    {
        public List<PromotionConfig> promotions;
    }

    [System.Serializable]
    public class PromotionConfig
    {
        public int id;
        public float viewsGrowthRate;
        public int durationMinutes;
        public WalletMoney price;
        public PromotionContentType contentType;
    }

    /// <summary>
    /// ConfigService loads this from Resources and hands its config to the remote config lookup as
    /// the fallback.
    /// </summary>
    public class PromotionConfigsAsset:ScriptableObject
    {
        public PromotionConfigs config;
    }


}
