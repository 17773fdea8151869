/*
 * Holds one item view model per coin product and per diamond product, in the order ConfigService
 * lists their IDs. It relays each item's purchase-finished receipt through its own
 * onPurchaseFinished. GetSuitableShopItem picks the item to offer for a price the wallet cannot
 * cover. Dispose unsubscribes and disposes every item and empties both lists, so
 * GetSuitableShopItem returns null afterwards.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Shop;
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.Shop;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class StoreViewModel
    {
        public List<StoreWalletShopItemViewModel> CoinShopItems { get; private set; }
        public List<StoreWalletShopItemViewModel> DiamondShopItems { get; private set; }
        /// <summary>
        /// Invoked with the receipt of whichever item finished a purchase; when null, receipts are
        /// dropped.
        /// </summary>
        public Action<Receipt> onPurchaseFinished;

        public StoreViewModel()
        {
            List<StoreWalletShopItemViewModel> coinsItems = new List<StoreWalletShopItemViewModel>();
            List<StoreWalletShopItemViewModel> diamondItems = new List<StoreWalletShopItemViewModel>();

            foreach (var coinProductId in ConfigService.GetCoinsProductIDs())
            {
                StoreWalletShopItemViewModel shopItem = new StoreWalletShopItemViewModel(coinProductId);
                shopItem.onPurchaseFinished += OnFinishPurchaseHandler;
                coinsItems.Add(shopItem);
            }

            foreach (var diamondProductId in ConfigService.GetDiamondsProductIDs())
            {
                StoreWalletShopItemViewModel shopItem = new StoreWalletShopItemViewModel(diamondProductId);
                shopItem.onPurchaseFinished += OnFinishPurchaseHandler;
                diamondItems.Add(shopItem);
            }

            this.CoinShopItems = coinsItems;
            this.DiamondShopItems = diamondItems;

        }

        /// <summary>
        /// Uses only the shortage out value from DataService.Enough. Items are sorted by base
        /// reward, and the first whose actual reward covers the shortage is returned. With base
        /// rewards 100, 500 and 1000, equal actual rewards and a shortage of 150, the 500 item
        /// wins. If none covers it, the largest base reward is returned.
        /// </summary>
        public StoreWalletShopItemViewModel GetSuitableShopItem(WalletMoney money)
        {
            WalletMoney shortage;
            DataService.Enough(money, out shortage);

            // Any currency other than coins is served from the diamond list.
            var list = money.CurrencyId == WalletMoneyType.Coins ? CoinShopItems : DiamondShopItems;
            if (list.Count == 0) return null;

            // Sorting into a new list leaves the public list's order unchanged.
            list = list.OrderBy(m => m.BaseReward.Amount).ToList();

            for (int i = 0; i < list.Count; i++)
            {
                var current = list[i];
                if (current.ActualReward.Amount >= shortage.Amount)
                {
                    return current;
                }
            }

            return list[list.Count - 1];
        }

        public void Dispose()
        {
            foreach (var item in DiamondShopItems)
            {
                item.onPurchaseFinished -= OnFinishPurchaseHandler;
                item.Dispose();
            }

            foreach (var item in CoinShopItems)
            {
                item.onPurchaseFinished -= OnFinishPurchaseHandler;
                item.Dispose();
            }

            DiamondShopItems.Clear();
            CoinShopItems.Clear();
        }

        private void OnFinishPurchaseHandler(Receipt r)
        {
            if (onPurchaseFinished != null)
                onPurchaseFinished(r);
        }
    }
}
