/*
 * Connects the shop to Unity Purchasing. Init registers each shop item paid through an
 * IAPPaymentMethod under its ProductID, with its per-store IDs, then starts asynchronous
 * initialization. OnInitialized keeps the controller and extensions and replays GetPrice calls
 * queued while the store was not ready. Purchase records one pending result handler keyed by
 * product ID, then starts the store purchase. ProcessPurchase and OnPurchaseFailed route the
 * outcome to that handler if the IDs match. ProcessPurchase applies a validated purchase nobody is
 * waiting for to its shop item through Restore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace RalmeNex.Shop.IAP
{
    public class IAPUnityCrossPlatform : IAPPlatform, IStoreListener
    {
        /// <summary>
        /// Maps a ProductID to the first shop item registered with it. ProcessPurchase uses it to
        /// grant purchases that arrive without a pending handler.
        /// </summary>
        private Dictionary<string, ShopItem> productShopItems = null;
        private IStoreController controller;
        private IExtensionProvider extensions;
        public bool IsInitialized;
        /// <summary>
        /// GetPrice requests made before initialization finished. They run once in OnInitialized
        /// and are then cleared.
        /// </summary>
        private List<Action> initFinishedHandlers = new List<Action>();
        private Action onPurchaseStarted;
        private Action onPurchaseFinished;

        /// <summary>
        /// Only one purchase is tracked at a time: a second Purchase replaces the pending pair. An
        /// empty key with a null handler means nothing is pending.
        /// </summary>
        private KeyValuePair<string, Action<bool, Product, string>> purchaseResultHandler =
            new KeyValuePair<string, Action<bool, Product, string>>(String.Empty, null);

        public void Init(List<ShopItem> shopItems)
        {
            // A finished initialization is not repeated; IsInitialized only becomes true in
            // OnInitialized.
            if (IsInitialized)
            {
                return;
            }

            productShopItems = new Dictionary<string, ShopItem>();

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var item in shopItems)
            {
                var iapMethod = item.PaymentMethod as IAPPaymentMethod;
                // Items paid by other methods are not registered with the store.
                if (iapMethod == null)
                {
                    continue;
                }

                if (!productShopItems.ContainsKey(iapMethod.IAPProduct.ProductID))
                {
                    InAppProduct iapProduct = iapMethod.IAPProduct;
                    productShopItems.Add(iapProduct.ProductID, item);

                    // The consumable flag picks the store product type. Each store gets its own
                    // in-app ID under the shared ProductID.
                    builder.AddProduct(iapProduct.ProductID, iapProduct.consumable ? ProductType.Consumable : ProductType.NonConsumable, new IDs
                    {
                        {iapProduct.appStoreInAppId, AppleAppStore.Name},
                        {iapProduct.googlePlayInAppId, GooglePlay.Name},
                        {iapProduct.windowsStoreInAppId, WinRT.Name}
                    });
                }
                else
                { 
                    // The first item with a given ProductID stays registered, and later duplicates
                    // are skipped.
                    Debug.LogWarning("You are trying initialize IAP Service with product wich already exist!");
                }
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void GetPrice(InAppProduct product, Action<Money> callback)
        {
            if (!IsInitialized)
            {
                // The request is re-run in full after initialization. If initialization fails, it
                // stays queued and the callback is never called.
                initFinishedHandlers.Add(() =>
                {
                    GetPrice(product, callback);
                });
                return;
            }
            else
            {
                var apple = controller.products.WithID(product.ProductID);

                // A product the controller does not know gets no callback.
                if (apple != null)
                {
                    // Keeps the Id from internalPrice but takes the amount and currency from the
                    // store's localized metadata.
                    var priceRequested = new Money(product.internalPrice.Id,
                                             apple.metadata.localizedPrice.ToString(),
                                             apple.metadata.isoCurrencyCode);

                    if (callback != null)
                    {
                        callback(priceRequested);
                    }
                }
            }             
        }

        public void Purchase(InAppProduct product, Action<bool, string> callback)
        {
            // Runs for both success and failure. It fires the finished event and passes the
            // receipt on. It then clears the pending pair, so later store events for this product
            // are not matched to this caller.
            Action<bool, Product, string> handle = (state, p, failureReason) =>
            {
                if (onPurchaseFinished != null)
                {
                    onPurchaseFinished();
                }

                if (callback != null)
                {
                    callback(state, p.receipt);
                }

                purchaseResultHandler = new KeyValuePair<string, Action<bool, Product, string>>(String.Empty, null);
            };

            purchaseResultHandler = new KeyValuePair<string, Action<bool, Product, string>>(product.ProductID, handle);

            if (onPurchaseStarted != null)
            {
                onPurchaseStarted();
            }

            // The result arrives later through ProcessPurchase or OnPurchaseFailed.
            controller.InitiatePurchase(product.ProductID);
        }

        public void RestorePurchases(Action<bool> callback)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = extensions.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases.
            apple.RestoreTransactions(callback);
        }

        void IAPPlatform.SubscribeForPurchaseStarted(Action action)
        {
            if (action != null)
            {
                onPurchaseStarted += action;
            }
        }

        void IAPPlatform.UnsubscribeForPurchaseStarted(Action action)
        {
            if (action != null)
            {
                onPurchaseStarted -= action;
            }
        }

        void IAPPlatform.SubscribeForPurchaseFinished(Action action)
        {
            if (action != null)
            {
                onPurchaseFinished += action;
            }
        }

        void IAPPlatform.UnsubscribeForPurchaseFinished(Action action)
        {
            if (action != null)
            {
                onPurchaseFinished -= action;
            }
        }

        #region IStoreListener

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Queued GetPrice requests are left in place, and nothing else is notified.
            IsInitialized = false;
            Debug.Log("Unity Purchasing initializing failed");
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Checks the receipt against the Google Play and Apple tangle data for this
            // application's identifier.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                AppleTangle.Data(), Application.identifier);

            bool validPurchase = false;
            try
            {
                IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
                // The purchase counts as valid only if one of the validated receipts carries the
                // same transaction ID as the purchased product. Only IAPSecurityException is
                // caught here.
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    if (e.purchasedProduct.transactionID == productReceipt.transactionID)
                    {
                        validPurchase = true;
                    }
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }


            var purchaseResult = purchaseResultHandler.Value;
            // A purchase this instance started gets its result through the handler, valid or not,
            // and is completed at once.
            if (purchaseResult != null &&
                purchaseResultHandler.Key == e.purchasedProduct.definition.id)
            {
                purchaseResult(validPurchase, e.purchasedProduct, String.Empty);
                return PurchaseProcessingResult.Complete;
            }

            // Purchases no handler is waiting for are granted only if they are valid and the
            // product is registered.
            if (validPurchase && productShopItems.ContainsKey(e.purchasedProduct.definition.id))
            {
                var item = productShopItems[e.purchasedProduct.definition.id];
                if (item != null)
                {
                    item.Restore();
                    return PurchaseProcessingResult.Complete;
                }
                else
                {
                    // A known ID mapped to a null item leaves the transaction Pending, so Unity
                    // Purchasing keeps it unfinished. Invalid or unknown purchases fall to
                    // Complete without granting anything.
                    return PurchaseProcessingResult.Pending;
                }
            }
            else
            {
                return PurchaseProcessingResult.Complete;
            }
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            var purchaseResult = purchaseResultHandler.Value;
            if (purchaseResult != null &&
                purchaseResultHandler.Key == i.definition.id)
            {
                // The failure reason's name becomes the third argument, which the handler in
                // Purchase does not pass on to its caller.
                purchaseResult(false, i, p.ToString());
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            IsInitialized = true;
            this.controller = controller;
            this.extensions = extensions;

            // Queued requests run in the order they were added. Clearing afterwards makes each one
            // run only once.
            foreach (var item in initFinishedHandlers)
            {
                if (item != null)
                {
                    item();
                }
            }
            initFinishedHandlers.Clear();
        }

        #endregion
    }
}
