/*
 * Shows a magic box screen in two variants, daily (pink) and default (blue); the variant is chosen
 * by the Init method called before the push, and ViewModel returns the matching lazily created
 * view model. Each view model's free and paid shop items report to OnPurchaseFinishedHandler,
 * which plays the open animation and records the award when a purchase succeeds. While the free
 * item is unavailable, a per-second tick refreshes the view model and shows its elapsed-time text.
 * That subscription is dropped when the item becomes available or when the view disappears.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.MagicBox;
using RalmeNex.TimeUtils;
using RalmeNex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class MagicBoxViewController : UIViewController
        {
            public MagicBoxAwardView awardView;
            public Animator boxAnimCtrl;
            public TextMeshProUGUI openBoxLabel;
            public TextMeshProUGUI closeBtnLabel;
            public ShopItemButtonView freeShopItemView;
            public ShopItemButtonView unlockShopItemView;
            public GameObject closeButtonGo;
            public GameObject buttonsContainer;
            public GameObject elapsedTimeView;
            public Image boxTopImage;
            public Image boxBottomImage;
            public Sprite blueBoxTop;
            public Sprite pinkBoxTop;
            public Sprite blueBoxBottom;
            public Sprite pinkBoxBottom;
            public TextMeshProUGUI elapsedTimeLabel;
            public AudioClip openSFX;

            bool isDailyBox = false;
            public DefaultMagicBoxViewModel defaultBoxViewModel;
            public DailyMagicBoxViewModel dailyBoxViewModel;

            public DefaultMagicBoxViewModel DefaultBoxViewModel
            {
                get
                {
                    // Created on first access and then kept; the purchase handlers are subscribed
                    // only here, so each shop item gets one subscription, and this class does not
                    // remove it.
                    if (defaultBoxViewModel == null)
                    {
                        defaultBoxViewModel = new DefaultMagicBoxViewModel();

                        if (defaultBoxViewModel.FreeShopItem != null) { defaultBoxViewModel.FreeShopItem.onPurchaseFinished += OnPurchaseFinishedHandler; }

                        if (defaultBoxViewModel.ShopItem != null) { defaultBoxViewModel.ShopItem.onPurchaseFinished += OnPurchaseFinishedHandler; }
                    }
                    return defaultBoxViewModel;
                }
            }
            public DailyMagicBoxViewModel DailyBoxViewModel
            {
                get
                {
                    if (dailyBoxViewModel == null)
                    {
                        dailyBoxViewModel = new DailyMagicBoxViewModel();
                        if (dailyBoxViewModel.FreeShopItem != null) { dailyBoxViewModel.FreeShopItem.onPurchaseFinished += OnPurchaseFinishedHandler; }
                        if (dailyBoxViewModel.ShopItem != null) { dailyBoxViewModel.ShopItem.onPurchaseFinished += OnPurchaseFinishedHandler; }

                    }
                    return dailyBoxViewModel;
                }
            }

            /// <summary>
            /// Chosen by isDailyBox, so isDailyBox must be set before any member that reads
            /// ViewModel runs.
            /// </summary>
            public MagicBoxViewModel ViewModel
            {
                get
                {
                    return isDailyBox ? (MagicBoxViewModel)DailyBoxViewModel : (MagicBoxViewModel)DefaultBoxViewModel;
                }
            }


            public void InitWithDailyBox()
            {
                isDailyBox = true;
                NavigationController.Push(this);
            }

            public void InitWithDefaultBox()
            {
                isDailyBox = false;
                NavigationController.Push(this);
            }

            public override void ViewWillAppear()
            {
                closeBtnLabel.text = LocalizationManager.GetTranslation("MagicBox_Close_Button");

                closeButtonGo.SetActive(false);
                buttonsContainer.SetActive(true);

                ViewModel.RefreshAward();

                // The same id goes to both buttons, tagging them with the box variant.
                string shopItemId = isDailyBox ? "pinkMagicBox" : "blueMagicBox";

                freeShopItemView.InitWithShopItem(ViewModel.FreeShopItem, shopItemId);

                // The paid item is optional; its button is hidden when the view model has none.
                unlockShopItemView.gameObject.SetActive(ViewModel.ShopItem != null);
                if (ViewModel.ShopItem != null)
                {
                    unlockShopItemView.InitWithShopItem(ViewModel.ShopItem, shopItemId);
                }

                ViewModel.onFreeItemStateUpdated += UpdateFreeItemState;
                // The direct call applies the current state without waiting for the event.
                UpdateFreeItemState(ViewModel.IsFreeItemAvailable);

                UpdateBoxView();

                awardView.SetAward(ViewModel.Award);

                openBoxLabel.text = ViewModel.OpenBoxLabel;

                base.ViewWillAppear();
            }

            public override void ViewDidAppear()
            {
                base.ViewDidAppear();

                if (isDailyBox)
                {
                    ExternalAnalytics.LogMagicBoxStoreOpened();
                }
            }

            public override void ViewDidDisappear()
            {
                base.ViewDidDisappear();

                // Runs before isDailyBox is reset below, so it detaches from the same view model
                // it subscribed to.
                ViewModel.onFreeItemStateUpdated -= UpdateFreeItemState;

                closeButtonGo.SetActive(false);
                buttonsContainer.SetActive(false);
                boxAnimCtrl.Rebind();
                // Until the next Init overwrites it, ViewModel resolves to the daily view model.
                isDailyBox = true;
                TimeTicker.UnsubscribeForSecondsTick(UpdateElapsedTime);
            }

            void OnPurchaseFinishedHandler(RalmeNex.Shop.ShopItem shopItem, RalmeNex.Shop.Receipt receipt)
            {
                // The handler is shared by both view models; on success it swaps the buttons for
                // the close button, opens the box and registers the award on the current view
                // model.
                if (receipt.Status == RalmeNex.Shop.PurchaseStatus.OK)
                {
                    buttonsContainer.SetActive(false);
                    closeButtonGo.SetActive(true);
                    boxAnimCtrl.SetTrigger("Open");
                    ViewModel.RegisterAward();
                    // Reference comparison with the current free item; buying the paid item does
                    // not call Reset.
                    if (shopItem == ViewModel.FreeShopItem)
                    {
                        ViewModel.Reset();
                    }

                    audioSource.PlayOneShot(openSFX);
                }
            }

            void UpdateFreeItemState(bool isFreeItemActive)
            {
                // Unsubscribing first means repeated calls never attach the tick handler twice.
                TimeTicker.UnsubscribeForSecondsTick(UpdateElapsedTime);

                elapsedTimeView.SetActive(!isFreeItemActive);

                freeShopItemView.buyButton.enabled = isFreeItemActive;

                // The tick runs only while the free item is locked; each tick refreshes the view
                // model and the countdown label.
                if (!isFreeItemActive)
                {
                    TimeTicker.SubscribeForSecondsTick(UpdateElapsedTime);
                }
            }

            void UpdateElapsedTime()
            {
                ViewModel.RefreshFreeItemState();
                elapsedTimeLabel.text = ViewModel.ElapsedTimeText;
            }

            void UpdateBoxView()
            {
                // This local shadows the field and is taken from the view model's type, which
                // agrees with the field because ViewModel is chosen from it.
                bool isDailyBox = ViewModel is DailyMagicBoxViewModel;
                boxTopImage.sprite = isDailyBox ? pinkBoxTop : blueBoxTop;
                boxBottomImage.sprite = isDailyBox ? pinkBoxBottom : blueBoxBottom;
            }
        }
    }
}
