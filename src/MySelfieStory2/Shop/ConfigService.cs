/*
 * Reads the store configuration and turns it into shop items and per-product lookups. Every use of
 * the StoreConfig property reloads the StoreConfigAsset from Resources and runs it through
 * RemoteConfigService.GetJsonObject, keeping the last result in a static field. The lookup methods
 * scan walletShopItems for a matching Id. When none matches, they fall back to null,
 * FeatureType.Default or 0. GetPayment turns an item's in-app product data into an
 * IAPPaymentMethod.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using RalmeNex.AdsMediation;
    using RalmeNex.MySelfieStory2.Advertisment;
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.RemoteConfig;
    using RalmeNex.Shop;
    using RalmeNex.Shop.IAP;
    using UnityEngine;

    public class ConfigService
    {
        private const string STORE_CONFIG_ASSET_PATH = "Store";
        public static readonly string iOSLocalAvatarsRootUrl = "iOS/WalletPacks/";
        public static readonly string androidLocalAvatarRootUrl = "Android/WalletPacks/";
        private const string STORE_PRODUCT_ICONS_PATH = "StoreProductIcons";

        /// <summary>
        /// Holds the last loaded config; it stays null until an asset has been found, and the
        /// getter returns it unchanged when the asset is missing.
        /// </summary>
        private static StoreConfig storeConfig;
        private static StoreConfig StoreConfig
        {
            get
            {
                StoreConfigAsset storeConfigAsset = Resources.Load<StoreConfigAsset>(STORE_CONFIG_ASSET_PATH);
                if (storeConfigAsset != null)
                {
                    storeConfig = RemoteConfigService.GetJsonObject<StoreConfig>(
                        storeConfigAsset.name, storeConfigAsset.config, null);
                }
                return storeConfig;
            }
        }

        /// <summary>
        /// Pairs each configured item, whatever its currency, with a WalletProduct of its award and
        /// privilege points and an in-app payment.
        /// </summary>
        public static List<ShopItem> GetIAPShopItems()
        {
            var result = new List<ShopItem>();
            foreach (var c in StoreConfig.walletShopItems)
            {
                var payment = GetPayment(c);
                var product = new WalletProduct(c.moneyAward, c.privilegePoints);
                var shopItem = new ShopItem(product, payment);
                result.Add(shopItem);
            }
            return result;
        }

        /// <summary>
        /// Items whose award is in any other currency are left out here and in
        /// GetDiamondsProductIDs.
        /// </summary>
        public static List<string> GetCoinsProductIDs()
        {
            var result = new List<string>();
            foreach (var c in StoreConfig.walletShopItems)
            {
                if (c.moneyAward.CurrencyId == WalletMoneyType.Coins)
                {
                    result.Add(c.Id);
                }
            }
            return result;
        }

        public static List<string> GetDiamondsProductIDs()
        {
            var result = new List<string>();
            foreach (var c in StoreConfig.walletShopItems)
            {
                if (c.moneyAward.CurrencyId == WalletMoneyType.Diamonds)
                {
                    result.Add(c.Id);
                }
            }
            return result;
        }

        /// <summary>
        /// The first item with a matching Id wins and a new payment object is built on each call;
        /// an unknown ID returns null.
        /// </summary>
        public static IPaymentMethod GetPaymentForProductId(string productId)
        {
            foreach (var c in StoreConfig.walletShopItems)
            {
                if (c.Id == productId)
                {
                    return GetPayment(c);
                }
            }
            return null;
        }

        public static StoreConfig.FeatureType GetFeatureForProductId(string productId)
        {
            foreach (var c in StoreConfig.walletShopItems)
            {
                if (c.Id == productId)
                {
                    return c.feature;
                }
            }
            return StoreConfig.FeatureType.Default;            
        }

        public static int GetPrivilegePointsForProductId(string productId)
        {
            foreach (var c in StoreConfig.walletShopItems)
            {
                if (c.Id == productId)
                {
                    return c.privilegePoints;
                }
            }
            return 0;
        }

        /// <summary>
        /// The icon ID is simply the product ID.
        /// </summary>
        public static string GetIconId(string productId)
        {
            return productId;
        }

        /// <summary>
        /// Combines the streaming assets folder, then Android/WalletPacks/, then the lowercased
        /// product ID.
        /// </summary>
        public static string GetIconPath(string productId)
        {
            string path = Path.Combine(Application.streamingAssetsPath, androidLocalAvatarRootUrl);
            return Path.Combine(path, productId.ToLower());
        }

        /// <summary>
        /// Unlike GetIconPath, this is a path relative to StoreProductIcons that keeps the ID's
        /// case.
        /// </summary>
        public static string GetIconPathForProductId(string productId)
        {
            return Path.Combine(STORE_PRODUCT_ICONS_PATH, productId);
        }
        
        public static WalletMoney GetRewardForProductId(string productId)
        {
            foreach (var c in StoreConfig.walletShopItems)
            {
                if (c.Id == productId)
                {
                    return c.moneyAward;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Copies the store IDs and consumable flag into an InAppProduct and rebuilds internalPrice
        /// as a plain Money from its ID, amount and currency code.
        /// </summary>
        private static IPaymentMethod GetPayment(StoreConfig.WalletShopItemConfig config)
        {
            var payment = new IAPPaymentMethod(
                new InAppProduct()
                {
                    id = config.iapProduct.ProductID,
                    appStoreInAppId = config.iapProduct.appStoreInAppId,
                    googlePlayInAppId = config.iapProduct.googlePlayInAppId,
                    windowsStoreInAppId = config.iapProduct.windowsStoreInAppId,
                    consumable = config.iapProduct.consumable,
                    internalPrice = new Money(
                        config.internalPrice.Id, 
                        config.internalPrice.Amount, 
                        config.internalPrice.CurrencyCode)
                });
            return payment;
        }
    }
}
