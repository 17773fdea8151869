/*
 * Defines purchase outcome values and a payment method contract. The contract gets a price and
 * begins a buy that yields a Receipt, which is then confirmed or cancelled.
 */
using System;

namespace RalmeNex.Shop
{
	public enum PurchaseStatus
	{
		OK, Canceled, Failed
	}

	public interface IPaymentMethod
	{
		void GetPrice(Action<Money> callback);
		void BeginBuy(Action<Receipt> callback);
		void ConfirmBuyOperation(Receipt receipt);
		void CancelBuyOperation(Receipt receipt);
	}
}
