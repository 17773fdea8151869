/*
 * Runs the wallet store screen, which lists coin and diamond packs, shows balances and scrolls to
 * a pack suited to a requested amount. A caller can pass the money it needs and a callback. After
 * a purchase, and once the privilege-card popup closes, the store closes with success if the
 * wallet now has enough, or else points at the next suitable pack. The callback gets that result
 * exactly once, when the screen disappears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Shop;
using RalmeNex.UI;
using UnityEngine;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
	public class StoreViewController : UIViewController
	{
		public RectTransform contentView;
		public StorePrivilegeCardController privilegeCardController;
		public NewPrivilegeCardViewController newPrivilegeCardController;
		public StoreWalletShopItemView walletShopItemViewPrefab;
		public TextMeshProUGUI coinsBalanceLabel;
		public TextMeshProUGUI diamondsBalanceLabel;
		public ScrollToView scrollView;

		/// <summary>
		/// The first StoreViewController to run Start becomes Instance, and later ones leave it
		/// unchanged.
		/// </summary>
		private static StoreViewController instance;
		public static StoreViewController Instance { get; private set; }
		public StoreViewModel ViewModel { get; private set; }

		private List<StoreWalletShopItemView> views = new List<StoreWalletShopItemView>();
		private CardType currentCard;
		private Action<bool> finishHandler;
		private Money wherewithal;
		private bool isSettedUp = false;
		private bool finishStatus = false;

		private void Start()
		{
			if (Instance == null)
			{
				Instance = this;
			}
		}

		public void Init()
		{
			if (!isSettedUp)
			{
				// Item views are built only once; after that, Init only makes sure the screen is
				// on the navigation stack.
				Setup();
			}

			if (NavigationController.CurrentScreen != this)
			{
				NavigationController.Push(this);
			}
		}

		public void Init(Money wherewithal, Action<bool> completed)
		{
			// The required money and the callback are kept until ViewDidDisappear clears them.
			this.wherewithal = wherewithal;
			finishHandler = completed;
			Init();
		}

		public void Init(WalletMoneyType currencyId)
		{
			// An amount of 0 asks only for that currency and does not set a target balance.
			wherewithal = new RalmeNex.MySelfieStory2.Wallet.WalletMoney(currencyId, 0);
			Init();
		}

		public void ShowCoins()
		{
			var money = new WalletMoney(WalletMoneyType.Coins, 0);
			ShowSuitableItem(money);
		}

		public void ShowDiamonds()
		{
			var money = new WalletMoney(WalletMoneyType.Diamonds, 0);
			ShowSuitableItem(money);
		}

		void ShowSuitableItem(WalletMoney money, bool checkmarkView = false, bool instantly = false)
		{
			var moneyItemShowed = ViewModel.GetSuitableShopItem(money);
			if (moneyItemShowed != null)
			{
				foreach (var view in views)
				{
					if (view.ViewModel == moneyItemShowed)
					{
						// A pack marked as recommended is centred with pivot (0.5, 0.5); otherwise
						// the pack's top edge (0, 1) is aligned with the viewport's top.
						var targetPivot = checkmarkView ? Vector2.one * 0.5f : Vector2.up;
						scrollView.ScrollTo(view.RectTransform, targetPivot, targetPivot, instantly);
						if (checkmarkView)
						{
							// Only the matching view can be marked; every other view is unmarked.
							view.SetRecommended(true);
						}
					}
					else
					{
						view.SetRecommended(false);
					}
				}
			}
			else
			{
				// With no suitable pack, the list jumps to normalized position (0, 0), which is
				// its bottom-left end.
				scrollView.scrollRect.normalizedPosition = Vector2.zero;
			}
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();

			// The card is remembered so that the popup after a purchase can compare it with the
			// newly active card.
			currentCard = CardService.CurrentCard;
			privilegeCardController.Init();

			foreach (var view in views)
			{
				view.Init();
				view.SetRecommended(false);
			}

			var coins = Wallet.DataService.GetMoney(WalletMoneyType.Coins);
			UpdateBalance(coins);

			var diamonds = Wallet.DataService.GetMoney(WalletMoneyType.Diamonds);
			UpdateBalance(diamonds);

			// This subscription is removed again in ViewDidDisappear.
			Wallet.DataService.SubscribeForMoneyUpdated(UpdateBalance);

			// Scrolling is deferred to the coroutine because the content size is not yet final
			// here.
			StartCoroutine(ShowSuitableItemProgress());
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			ExternalAnalytics.LogWalletStoreOpened(wherewithal);
		}

		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();

			privilegeCardController.Terminate();

			foreach (var view in views)
			{
				view.Terminate();
			}

			if (finishHandler != null)
			{
				// The callback is cleared after it runs, so it fires only once per Init(money,
				// callback).
				finishHandler(finishStatus);
				finishHandler = null;
			}

			wherewithal = null;
			finishStatus = false;
			Wallet.DataService.UnsubscribeForMoneyUpdated(UpdateBalance);
		}

		public override void Back()
		{
			// Backing out always reports false to the callback.
			Finish(false);
		}

		void Setup()
		{
			if (ViewModel == null)
			{
				ViewModel = new StoreViewModel();
			}

			foreach (var item in ViewModel.CoinShopItems)
			{
				// Coin packs are created before diamond packs, and that sets their order inside
				// contentView.
				var view = Instantiate(walletShopItemViewPrefab, contentView);
				view.Setup(item);
				views.Add(view);
			}

			foreach (var item in ViewModel.DiamondShopItems)
			{
				var view = Instantiate(walletShopItemViewPrefab, contentView);
				view.Setup(item);
				views.Add(view);
			}

			// This is subscribed once here, in Setup, and never on later opens.
			ViewModel.onPurchaseFinished += OnReceiptHandler;
			isSettedUp = true;
		}

		void OnReceiptHandler(Receipt r)
		{
			// The outcome is handled only after the popup for the new privilege card reports the
			// active card.
			newPrivilegeCardController.Init(this.currentCard, delegate(CardType activeCard)
			{
				this.currentCard = activeCard;
				// Success is checked only for a successful purchase made for a caller that asked
				// for money and passed a callback.
				if (r.Status == PurchaseStatus.OK && wherewithal != null && finishHandler != null)
				{
					WalletMoney owned;
					// Example: the caller needs 500 coins and the wallet has 800 after the
					// purchase, so Finish(true) runs. With 300, the next suitable pack is
					// recommended instead.
					if (Wallet.DataService.Enough(wherewithal, out owned))
					{
						Finish(true);
					}
					else
					{
						ShowSuitableItem(new WalletMoney(wherewithal.Id, wherewithal.Amount), finishHandler != null, true);
					}
				}
			});
		}

		void Finish(bool status)
		{
			// The status is stored first; ViewDidDisappear later hands it to the callback and
			// resets it to false.
			finishStatus = status;
			base.Back();
		}

		void UpdateBalance(WalletMoney moneyBalance)
		{
			var label = coinsBalanceLabel;
			// Updates for currencies other than coins and diamonds are ignored.
			if (moneyBalance.CurrencyId == WalletMoneyType.Diamonds)
			{
				label = diamondsBalanceLabel;
			}
			else if (moneyBalance.CurrencyId != WalletMoneyType.Coins)
			{
				return;
			}

			// The currency code is written directly before the amount, with no separator.
			label.text = string.Format("{0}{1}", moneyBalance.CurrencyCode, moneyBalance.Amount);
		}

		IEnumerator ShowSuitableItemProgress()
		{
			// wait for scrollview contentsize to update
			yield return null;
			// If no amount was requested, the scroll position is left where it is.
			if (wherewithal != null)
			{
				ShowSuitableItem(new WalletMoney(wherewithal.Id, wherewithal.Amount), finishHandler != null, true);
			}
		}
	}
}
