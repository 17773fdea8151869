/*
 * Ties a product to a payment method and tracks the item's state through price loading and
 * purchase. Setting a new payment method starts a price request. BeginBuy runs the payment and
 * applies the product on success. It logs analytics, confirms or cancels with the method, reloads
 * the price, and reports the receipt through onPurchaseFinished. State changes are reported
 * through onStateChanged.
 */
using System;
using RalmeNex.MySelfieStory2.Analytics;

namespace RalmeNex.Shop
{
    public class ShopItem
    {
        public enum ShopItemState
        {
            Disabled,
            LoadingPrice,
            LoadPriceFailed,
            Purchasing,
            Active,
        }

        public System.Action<ShopItem> onStateChanged;
        public System.Action<ShopItem> onProductUpdated;
        public System.Action<ShopItem, Receipt> onPurchaseFinished;

        /// <summary>
        /// Setting this field directly skips onStateChanged; the State property reports changes.
        /// </summary>
        public ShopItemState state;

        private ShopItem()
        {

        }

        public ShopItem(IPaymentMethod method)
        {
            SetPaymentMethod(method);
        }

        public ShopItem(IProduct product, IPaymentMethod method)
        {
            SetProduct(product);
            SetPaymentMethod(method);
        }

        public ShopItemState State
        {
            get
            {
                return state;
            }
            set
            {
                // Setting the same state again raises no event.
                if (value != this.state)
                {
                    this.state = value;
                    if (onStateChanged != null)
                    {
                        onStateChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Reads through Product, so these need SetProduct to have been called with a product.
        /// </summary>
        public string Id
        {
            get
            {
                return Product.Id;
            }
        }

        public string Title
        {
            get
            {
                return Product.Title;
            }
        }

        public string Description
        {
            get
            {
                return Product.Description;
            }
        }

        public Money Price { get; private set; }

        public IProduct Product { get; private set; }

        public IPaymentMethod PaymentMethod { get; private set; }

        public void SetProduct(IProduct product)
        {
            if (Product != product)
            {
                Product = product;
            }
        }

        public void SetPaymentMethod(IPaymentMethod method)
        {
            if (PaymentMethod != method)
            {
                PaymentMethod = method;
                // Runs only when the method changes, so the constructors request the price
                // immediately.
                GetPrice();
            }
        }

        public void GetPrice()
        {
            State = ShopItemState.LoadingPrice;

            // The callback may come later, for example once the store finishes initializing, and
            // until then the state stays LoadingPrice.
            PaymentMethod.GetPrice(price =>
            {
                if (price != null)
                {
                    Price = price;
                    State = ShopItemState.Active;
                }
                else
                {
                    State = ShopItemState.LoadPriceFailed;
                }
            });
        }

        public void BeginBuy(string source)
        {
            var pSource = source;
            // The method, product and price are captured now, so the callback uses the ones in
            // place when the purchase began even if they change later.
            var method = PaymentMethod;
            var product = Product;
            var price = Price;

            State = ShopItemState.Purchasing;

            // Logs the click with the item's current product and price before the payment starts.
            ExternalAnalytics.LogStoreItemClick(Product, Price, source);

            method.BeginBuy(receipt =>
            {
                // Receipt details come from the captured product and price, not from the payment
                // method.
                receipt.Id = product.Id;
                receipt.Name = product.Title;
                receipt.Price = price;
                if (receipt.Status == PurchaseStatus.OK)
                {
                    if (product != null)
                    {
                        // A paid purchase that cannot be applied is cancelled and reported as
                        // Canceled instead of OK.
                        if (product.TryApply())
                        {
                            ExternalAnalytics.LogItemPurchased(product, receipt.Price, pSource);
                            method.ConfirmBuyOperation(receipt);
                        }
                        else
                        {
                            method.CancelBuyOperation(receipt);
                            receipt.Status = PurchaseStatus.Canceled;
                        }
                    }
                    else
                    {
                        method.CancelBuyOperation(receipt);
                        receipt.Status = PurchaseStatus.Failed;
                        receipt.ErrorMessage = "Product does not exist";
                    }
                }

                // Runs after every outcome, so the state moves from Purchasing to LoadingPrice and
                // then to Active or LoadPriceFailed.
                GetPrice();

                if (onPurchaseFinished != null)
                {
                    onPurchaseFinished(this, receipt);
                }
            });
        }

        /// <summary>
        /// Applies the product without any payment and ignores whether it applied.
        /// IAPUnityCrossPlatform calls it for validated purchases no caller is waiting for.
        /// </summary>
        public void Restore()
        {
            Product.TryApply();
        }
    }
}
