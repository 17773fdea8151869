/*
 * Offers a paid continue when a ball game ends. InitWithGame refreshes the view model with the
 * game, sets up the target panel and the buy button, stores the callback and pushes the screen. A
 * successful purchase closes the screen as a continue, any other exit counts as a quit, and the
 * result reaches the callback when the screen disappears.
 */
using TMPro;

using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.UI;
using System;
using RalmeNex.Localization;
using RalmeNex.Shop;
using RalmeNex.MySelfieStory2.Analytics;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class PlayOnViewController : UIViewController
        {
            private Action<bool> quitCallBack;
            public TextMeshProUGUI titleLabel;
            public TextMeshProUGUI playOnLabel;
            public GameTargetPanelView targetPanelView;
            public RatingProgressView ratingView;
            public ShopItemButtonView buyButton;
            public BonusDescriptionViewController ballsViewController;


            public void InitWithGame(Game game, Action<bool> callback)
            {
                // The view model and the purchase subscription are created once, on first use;
                // later games only refresh the view model, so the handler is never added twice.
                if (ViewModel == null)
                {
                    ViewModel = new GamePlayOnViewModel();
                    buyButton.onFinishPurchase += OnPurchaseFinished;
                }
                ViewModel.Refresh(game);

                quitCallBack = callback;
                IsQuit = true;
                titleLabel.text = ViewModel.Title;

                targetPanelView.SetupTasks(ViewModel.Tasks);
                // The task list is shown only when the level has tasks; the target score is always
                // shown.
                targetPanelView.ShowTasks(ViewModel.Tasks.Count > 0);
                targetPanelView.ShowTargetScore(true);
                targetPanelView.UpdateTargetScore(ViewModel.TargetScoreText);

                buyButton.InitWithShopItem(ViewModel.ShopItem, ViewModel.Game.LevelConfig.LevelId);

                NavigationController.Push(this);
            }

            public void OnHelpBtn()
            {
                // Opens the bonus description with a null callback.
                ballsViewController.Init(null);
            }

            public void OnQuitBtn()
            {
                 IsQuit = true;
                Back();
            }

            public GamePlayOnViewModel ViewModel
            {
                get;
                private set;
            }

            public override void ViewWillAppear()
            {
                playOnLabel.text = LocalizationManager.GetTranslation("GameOver_PlayOn_Label");

                base.ViewWillAppear();

                // Depends on ViewModel having been set by InitWithGame; if the screen appears
                // without it, ViewModel is null and this line throws.
                ratingView.UpdateValues(ViewModel.RatingProgress);
            }

            public override void ViewDidAppear()
            {
                base.ViewDidAppear();
                ExternalAnalytics.LogPlayOnStoreOpened(ViewModel.Game.LevelConfig.LevelId);
            }

            public override void ViewDidDisappear()
            {
                base.ViewDidDisappear();

                if (quitCallBack != null)
                {
                    // true means the player quit; false means play on was bought. The callback is
                    // cleared, so it fires once per InitWithGame.
                    quitCallBack(IsQuit);
                    quitCallBack = null;
                }

            }

            /// <summary>
            /// Set to true by each InitWithGame, so leaving without a purchase (back or the quit
            /// button) reports a quit; only a successful purchase clears it.
            /// </summary>
            bool IsQuit = false;
            /// <summary>
            /// A failed or cancelled purchase leaves IsQuit true and keeps the screen open.
            /// </summary>
            void OnPurchaseFinished(Receipt receipt)
            {
                if(receipt.Status == PurchaseStatus.OK)
                {
                    IsQuit = false;
                    Back();
                }
            }
        }
    }
}
