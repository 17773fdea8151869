/*
 * Shows wallet balances through a serialized list of per-currency views. Init subscribes to money
 * updates and fills every view from the current balances. Each later update rewrites only the
 * views whose currency matches, and Terminate unsubscribes. The add buttons open the store on
 * coins or diamonds.
 */
using System;
using System.Collections.Generic;
using TMPro;
using RalmeNex.MySelfieStory2.Wallet;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class WalletController : MonoBehaviour
	{
		[Serializable]
		public struct WalletMoneyItemView
		{
			public WalletMoneyType moneyType;
			public TextMeshProUGUI amountText;
			public Image currencyIconImage;
		}

		public List<WalletMoneyItemView> moneyItemViews;

		public void Init()
		{
			DataService.SubscribeForMoneyUpdated(UpdateBalance);

			foreach (WalletMoneyItemView itemView in moneyItemViews)
			{
				itemView.amountText.text = DataService.GetMoney(itemView.moneyType).Amount.ToString();
			}
		}

		public void Terminate()
		{
			DataService.UnsubscribeForMoneyUpdated(UpdateBalance);
		}

		public void UpdateBalance(WalletMoney moneyBalance)
		{
			// Several views can share one currency, and every matching view is updated.
			foreach (WalletMoneyItemView itemView in moneyItemViews)
			{
				if (itemView.moneyType == moneyBalance.CurrencyId)
					itemView.amountText.text = moneyBalance.Amount.ToString ();
			}
		}

		public void OnAddCoinsBtn()
		{
			StoreViewController.Instance.Init (WalletMoneyType.Coins);
		}

		public void OnAddDiamondsBtn()
		{
			StoreViewController.Instance.Init (WalletMoneyType.Diamonds);
		}
	}
}
