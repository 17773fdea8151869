/*
 * Binds a buy button to a ShopItem. InitWithShopItem hooks the button click and the item's state
 * and purchase events, and UpdateState enables buying and shows the price only while the item is
 * Active, showing the loading view otherwise. A failed price load schedules a retry on a later
 * seconds tick. A successful purchase plays a sound and reports the receipt through
 * onFinishPurchase; a purchase refused for a shortage opens the store for the price and buys again
 * if that succeeds. InitWithShopItem calls Terminate first when replacing an item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RalmeNex.Shop;
using TMPro;
using RalmeNex.TimeUtils;

namespace RalmeNex.MySelfieStory2.UI
{
	public class ShopItemButtonView : MonoBehaviour
	{
		public Button buyButton;
        public TextMeshProUGUI priceLabel;
        public GameObject priceView;
        public GameObject loadingView;
		public AudioSource audioSource;
		public AudioClip purchaseSFX;
		public string source;

	    public Action<Receipt> onFinishPurchase;

		public ShopItem ShopItem { get; private set; }

        public void InitWithShopItem(ShopItem shopItem, string source)
        {
            if (priceView == null)
            {
                // Without a separate price view, the price label's own object is toggled instead,
                // so UpdateState always has something to show or hide.
                priceView = priceLabel.gameObject;
            }

            if (ShopItem != null)
            {
                Terminate();
            }

            this.source = source;

            ShopItem = shopItem;

            // A null item leaves the button with no listener and no subscriptions.
            if (ShopItem != null)
            {
                buyButton.onClick.AddListener(OnBuyButtonClicked);
                ShopItem.onStateChanged += UpdateState;
                ShopItem.onPurchaseFinished += OnPurchaseFinished;
                UpdateState(ShopItem);
            }
        }

        public void Terminate()
        {
            if (ShopItem != null)
            {
                ShopItem.onStateChanged -= UpdateState;
                ShopItem.onPurchaseFinished -= OnPurchaseFinished;

                buyButton.onClick.RemoveListener(OnBuyButtonClicked);
                ShopItem = null;
            }

            TimeTicker.UnsubscribeForSecondsTick(ReloadShopItemPrice);
        }

        void OnBuyButtonClicked()
		{
			BuyShopItem();
		}

		void BuyShopItem()
		{
            ShopItem.BeginBuy(source);
		}

		void UpdateState(ShopItem shopItem)
		{
			// Any state other than Active counts as loading, including LoadPriceFailed.
			bool isLoading = ShopItem.State != ShopItem.ShopItemState.Active;

			if (loadingView != null)
			{
			    loadingView.SetActive(isLoading);
			}

			buyButton.interactable = ShopItem.State == ShopItem.ShopItemState.Active;
		    priceView.SetActive(ShopItem.State == ShopItem.ShopItemState.Active);

			if (ShopItem.Price != null && priceLabel != null)
			{
				priceLabel.text = ShopItem.Price.FullText;
			}

		    if (ShopItem.State == ShopItem.ShopItemState.LoadPriceFailed)
		    {
                // ReloadShopItemPrice removes itself when it runs, so a failure leads to one
                // GetPrice attempt on a following tick instead of one on every tick.
                TimeTicker.SubscribeForSecondsTick(ReloadShopItemPrice);
            }
		}

        private void ReloadShopItemPrice()
        {
            // The state is checked again because, by the time the tick arrives, the item may have
            // been terminated or its price may have loaded.
            if (ShopItem != null && ShopItem.State == ShopItem.ShopItemState.LoadPriceFailed)
            {
                ShopItem.GetPrice();
            }

            TimeTicker.UnsubscribeForSecondsTick(ReloadShopItemPrice);
        }

        private void OnPurchaseFinished(ShopItem shopItem, Receipt receipt)
		{
			if (receipt.Status == PurchaseStatus.OK)
			{
				if (purchaseSFX != null)
				{
				    if (audioSource != null)
				    {
                        audioSource.PlayOneShot(purchaseSFX);
                    }
				    else
				    {
				        // With no AudioSource assigned, the clip is played at the world origin
				        // instead.
				        AudioSource.PlayClipAtPoint(purchaseSFX, Vector3.zero);
				    }
				}

				if (onFinishPurchase != null)
				{
					onFinishPurchase(receipt);
				}
			}
			else if (receipt.Shortage != null)
			{
				// If the store succeeds, the purchase is retried with the same source. If it
				// fails, the original failed receipt is reported.
				StoreViewController.Instance.Init(receipt.Price, delegate(bool success) {
				    if (success)
					{
					    BuyShopItem();
					}
					else if (onFinishPurchase != null)
					{
						onFinishPurchase(receipt);
					}
                });
			}
		}
	}
}
