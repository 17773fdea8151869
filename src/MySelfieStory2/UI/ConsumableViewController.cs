/*
 * Offers one booster for purchase. Init refreshes a view model for the booster, fills the labels,
 * icon and buy button, and pushes the screen. A successful purchase records success and goes back.
 * Once the screen has fully disappeared, whether after a purchase or not, the caller's callback
 * gets true only if the purchase went through.
 */
using RalmeNex.MySelfieStory2.Boosters;
using RalmeNex.AssetBundles;
using System;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.UI;
using RalmeNex.Shop;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class ConsumableViewController : UIViewController
    {
        public BuyViewModel ViewModel { get; private set; }

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI countLabel;
        public TextMeshProUGUI descriptionLabel;
        public ShopItemButtonView buyButton;
        public BundleSpriteView iconView;

        private Action<bool> backCallback;
        /// <summary>
        /// Reset to false on each Init, so a success from an earlier showing is not reported again.
        /// </summary>
        private bool finishStatus;

        public void Init(BallType boosterId, Action<bool> callback)
        {
            if(ViewModel == null)
            {
                ViewModel = new BuyViewModel();
                // Attached only when the first view model is created, so repeated Init calls add
                // the purchase handler once.
                buyButton.onFinishPurchase += OnPurchaseFinished;
            }
            ViewModel.Refresh(boosterId);
            buyButton.InitWithShopItem(ViewModel.ShopItem, "boosters");
            titleLabel.text = ViewModel.Title;
            countLabel.text = ViewModel.CountText;
            descriptionLabel.text = ViewModel.Description;
            iconView.Show(ViewModel.Icon);
            finishStatus = false;
            backCallback = callback;
            NavigationController.Push(this);
        }

        private void OnPurchaseFinished(Receipt receipt)
        {
            // Any other status keeps the screen open; leaving it then reports false.
            if(receipt.Status == PurchaseStatus.OK)
            {
                finishStatus = true;
                Back();
            }
        }

        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();
            iconView.Hide();
            if(backCallback != null)
            {
                backCallback(finishStatus);
            }
        }
    }
}
