/*
 * Answers every request at once from local data. Prices are the product's internalPrice, every
 * purchase reports success with the product ID as the string, and restore reports false. Init and
 * the purchase-started and purchase-finished subscriptions do nothing.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.Shop.IAP
{
    public class IAPEditor : IAPPlatform
    {
        public void Init(List<ShopItem> shopItems)
        {

        }

        public void GetPrice(InAppProduct product, Action<Money> callback)
        {
            if (callback != null)
            {
                callback(product.internalPrice);
            }
        }

        public void Purchase(InAppProduct product, Action<bool, string> callback)
        {
            if (callback != null)
            {
                // The second argument is the product ID, while IAPUnityCrossPlatform passes the
                // store receipt in this place.
                callback(true, product.ProductID);
            }
        }

        public void RestorePurchases(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        void IAPPlatform.SubscribeForPurchaseStarted(Action action)
        {

        }

        void IAPPlatform.UnsubscribeForPurchaseStarted(Action action)
        {

        }

        void IAPPlatform.SubscribeForPurchaseFinished(Action action)
        {

        }

        void IAPPlatform.UnsubscribeForPurchaseFinished(Action action)
        {

        }
    }
}
