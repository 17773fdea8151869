using System;
using System.Collections.Generic;

namespace RalmeNex.Shop.IAP
{
    /// <summary>
    /// The program's one entry to in-app purchases, over the Unity IAP store. Prices asked before
    /// the store is ready are answered once it is.
    /// </summary>
    public class IAPService
    {
        private static IAPService instance;

        private readonly IAPUnityCrossPlatform store;

        private IAPService(IAPUnityCrossPlatform store)
        {
            this.store = store;
        }

        public static IAPService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IAPService(new IAPUnityCrossPlatform());
                }
                return instance;
            }
        }

        private IAPPlatform Platform
        {
            get { return store; }
        }

        public void Init(List<ShopItem> shopItems)
        {
            Platform.Init(shopItems);
        }

        public void GetPrice(InAppProduct product, Action<Money> callback)
        {
            Platform.GetPrice(product, callback);
        }

        /// <summary>
        /// The callback gets success and the store receipt.
        /// </summary>
        public void Purchase(InAppProduct product, Action<bool, string> callback)
        {
            Platform.Purchase(product, callback);
        }

        public void SubscribeForPurchaseStarted(Action action)
        {
            Platform.SubscribeForPurchaseStarted(action);
        }

        public void SubscribeForPurchaseFinished(Action action)
        {
            Platform.SubscribeForPurchaseFinished(action);
        }
    }
}
