/*
 * Contract for an in-app purchase platform. It is initialised with the shop item list, then
 * queried for prices and asked to purchase or restore. Results come back through callbacks, and
 * paired methods subscribe to and unsubscribe from purchase start and finish notifications.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.Shop.IAP
{
	public interface IAPPlatform
	{
		void Init(List<ShopItem> shopItems);
		void GetPrice(InAppProduct product, Action<Money> callback);
		/// <summary>
		/// The callback receives a success flag together with a string.
		/// </summary>
		void Purchase(InAppProduct product, Action<bool, string> callback);
		void RestorePurchases(Action<bool> callback);

		void SubscribeForPurchaseStarted(Action action);
		void UnsubscribeForPurchaseStarted(Action action);
		void SubscribeForPurchaseFinished(Action action);
		void UnsubscribeForPurchaseFinished(Action action);
	}
}
