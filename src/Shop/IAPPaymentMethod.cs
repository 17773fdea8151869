using System;
using RalmeNex.Shop.IAP;

namespace RalmeNex.Shop
{
    /// <summary>
    /// Adapts an InAppProduct to IPaymentMethod by forwarding price and purchase requests to
    /// IAPService.Instance. It turns the platform's success flag into a Receipt status. Confirm and
    /// cancel do nothing.
    /// </summary>
    public class IAPPaymentMethod : IPaymentMethod
    {
        public IAPPaymentMethod(InAppProduct product)
        {
            IAPProduct = product;
        }

        public InAppProduct IAPProduct { get; private set; }

        public void GetPrice(System.Action<Money> callback)
        {
            IAPService.Instance.GetPrice(IAPProduct, callback);
        }

        public void BeginBuy(Action<Receipt> callback)
        {
            Receipt receipt = new Receipt();

            // The second value from the platform is not used; only the success flag reaches the
            // receipt.
            IAPService.Instance.Purchase(IAPProduct, (status, trans) =>
            {
                receipt.Status = status ? PurchaseStatus.OK : PurchaseStatus.Failed;
                if (callback != null)
                {
                    callback(receipt);
                }
            });
        }

        /// <summary>
        /// Empty, so the confirm and cancel calls from ShopItem.BeginBuy have no effect for in-app
        /// products.
        /// </summary>
        public void ConfirmBuyOperation(Receipt receipt)
        {

        }

        public void CancelBuyOperation(Receipt receipt)
        {

        }
    }
}
