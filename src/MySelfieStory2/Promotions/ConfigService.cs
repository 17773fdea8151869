/*
 * Answers per-promotion config questions by looking up an id in a promotion list. The list is
 * loaded lazily from a bundled resource through the remote config service. Each lookup scans the
 * list in order, and the first entry with a matching id wins. An unknown id gets a fallback:
 * CrossPromo content, 0 minutes, a growth rate of 0 or a null price.
 */
using System.IO;
using RalmeNex.Localization;
using RalmeNex.RemoteConfig;
using RalmeNex.MySelfieStory2.Wallet;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Promotions
{
    public class ConfigService
    {
		private const string PROMOTION_CONFIGS_ASSET_PATH = "PromotionConfigs";
        public static readonly string iOSLocalIconsRootUrl = "iOS/Promotions/";
        public static readonly string androidLocalIconsRootUrl = "Android/Promotions/";

		static PromotionConfigs promotionConfigs;
		/// <summary>
		/// On first access it loads the resource asset and passes its name and embedded config to
		/// RemoteConfigService.GetJsonObject. The result is cached in the static field, so later
		/// calls reuse it for the rest of the process.
		/// </summary>
		private static PromotionConfigs PromotionConfigs
		{
			get
			{
				if (promotionConfigs == null)
				{
					var configAsset = Resources.Load<PromotionConfigsAsset>(PROMOTION_CONFIGS_ASSET_PATH);
					promotionConfigs = RemoteConfigService.GetJsonObject<PromotionConfigs>(configAsset.name,
																						   configAsset.config);
				}
				return promotionConfigs;
			}
		}

        public static string GetPromotionTitle(int id)
        {
            return LocalizationManager.GetTranslation(Terms.Promotion_Title(id));
        }

        public static string GetPromotionIconId(int id)
        {
            // This default covers ids that have no config entry.
            var contentType = PromotionContentType.CrossPromo;
            foreach (var item in PromotionConfigs.promotions)
            {
                if (item.id == id)
                {
                    contentType = item.contentType;
                    break;
                }
            }
            // The enum's integer value is formatted into the id, so a content type with value 3
            // gives "PromotionContent_3".
            return string.Format("PromotionContent_{0}", (int)contentType);
        }

        public static string GetPromotionIconPath(int id)
        {
            string iconId = GetPromotionIconId(id);
            // The path is always built under the Android root inside streaming assets, whatever
            // the platform.
            string root = Path.Combine(Application.streamingAssetsPath, androidLocalIconsRootUrl);

            // The icon id is lowercased, giving for example
            // ".../Android/Promotions/promotioncontent_3".
            return Path.Combine(root, iconId.ToLower());
        }

        public static int GetDurationMinutes(int id)
        {
            foreach (var item in PromotionConfigs.promotions)
            {
                if (item.id == id) return item.durationMinutes;
            }
            return 0;
        }

        public static float GetViewsGrowthRate(int id)
        {
            foreach (var item in PromotionConfigs.promotions)
            {
                if (item.id == id) return item.viewsGrowthRate;
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an unknown id, so callers must handle a missing price.
        /// </summary>
        public static WalletMoney GetPrice(int id)
        {
            foreach (var item in PromotionConfigs.promotions)
            {
                if (item.id == id) return item.price;
            }
            return null;
        }
    }
}
