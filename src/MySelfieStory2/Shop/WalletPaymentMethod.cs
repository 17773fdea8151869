/*
 * Pays for a product from the player's wallet, answering GetPrice and BeginBuy synchronously.
 * BeginBuy withdraws the full price and reports OK when the wallet has enough. Otherwise it
 * reports Failed with the shortage and leaves the wallet untouched. ConfirmBuyOperation does
 * nothing.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.Shop;
    using System;

    public class WalletPaymentMethod : IPaymentMethod
    {
        private Money price;

        public WalletPaymentMethod(Money price)
        {
            this.price = price;
        }

        public void GetPrice(Action<Money> callback)
        {
            if (callback != null)
            {
                callback(this.price);
            }
        }

        /// <summary>
        /// The callback runs before BeginBuy returns, with the receipt's Price already set.
        /// </summary>
        public void BeginBuy(Action<Receipt> callback)
        {
            Receipt receipt = new Receipt();
            receipt.Price = this.price;

            WalletMoney shortage;

            if (DataService.Enough(this.price, out shortage))
            {
                DataService.Withdrawal(this.price);
                receipt.Status = PurchaseStatus.OK;
            }
            else
            {
                receipt.ErrorMessage = "Not Enoigh Money, reminder: " + shortage.FullText;
                receipt.Status = PurchaseStatus.Failed;
                receipt.Shortage = shortage;
            }
            if (callback != null)
            {
                callback(receipt);
            }
        }

        public void ConfirmBuyOperation(Receipt receipt)
        {
        }

        /// <summary>
        /// Deposits the receipt's price back into the wallet, returning what BeginBuy withdrew.
        /// </summary>
        public void CancelBuyOperation(Receipt receipt)
        {
            DataService.Deposit(receipt.Price);
        }
    }
}
