/*
 * Serializable store configuration: a list of wallet shop items, each with its in-app product,
 * currency award, privilege points, internal price and display highlight.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.Shop;
    using RalmeNex.Shop.IAP;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class StoreConfig
    {
        public List<WalletShopItemConfig> walletShopItems;

        public enum FeatureType
        {
            Default,
            MostPopular,
            BestOffer
        }

        [Serializable]
        public struct WalletShopItemConfig
        {
            /// <summary>
            /// Derived from the in-app product, so ConfigService's lookups by product ID match on
            /// ProductID.
            /// </summary>
            public string Id { get { return this.iapProduct.ProductID; } }
            public int privilegePoints;
            public WalletMoney moneyAward;
            public InAppProduct iapProduct;
            public WalletMoney internalPrice;
            public FeatureType feature;
        }
    }
}
