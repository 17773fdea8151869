using System;

namespace RalmeNex.Shop.IAP
{
    /// <summary>
    /// Describes one in-app product: its shared id, its ID in each store, whether it is consumable,
    /// and a local price. internalPrice starts as Money(0).
    /// </summary>
    [Serializable]
    public class InAppProduct
    {
        public string id;
        public string appStoreInAppId;
        public string googlePlayInAppId;
        public string windowsStoreInAppId;
        public bool consumable;
        public Money internalPrice = new Money(0);

        /// <summary>
        /// Key used for this product both in Unity Purchasing and in IAPUnityCrossPlatform's shop
        /// item map.
        /// </summary>
        public string ProductID
        {
            get
            {
                return this.id;
            }
        }
    }
}
