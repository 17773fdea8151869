/*
 * Shows one promotion from a PromotionViewModel passed as the cell data. SetVisible fills the
 * texts, icon and buy button, subscribes to state changes and to the one-second ticker, then draws
 * the current state. UpdateState switches among the three state views, and both it and the tick
 * handler refresh the running promotion before writing its time left. SetInvisible reverses each
 * subscription and disposes the model.
 */
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.TimeUtils;
using RalmeNex.UI;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        /// <summary>
        /// Promotions store cell: the offer with its buy button while available, the time left
        /// while running, and a finished mark afterwards.
        /// </summary>
        public class PromotionStoreItemView : TableScrollViewCell
        {
            public TextMeshProUGUI titleLabel;
            public TextMeshProUGUI descriptionLabel;
            public TextMeshProUGUI elapsedTimeLabel;
            public BundleSpriteView iconView;
            public ShopItemButtonView buyButtonView;
            public GameObject availableView;
            public GameObject activatedView;
            public GameObject finishedView;

            private PromotionViewModel ViewModel { get; set; }

            /// <summary>
            /// Must be paired with SetInvisible, which disposes the view model.
            /// </summary>
            public override void SetVisible(object data)
            {
                // Data that is not a promotion returns before any subscription, so no tick handler
                // is added for it.
                ViewModel = data as PromotionViewModel;
                if (ViewModel == null)
                {
                    return;
                }

                titleLabel.text = ViewModel.Title;
                descriptionLabel.text = ViewModel.Description;
                iconView.Show(ViewModel.Icon);
                // Every promotion passes the same fixed string to the buy button along with its
                // shop item.
                buyButtonView.InitWithShopItem(ViewModel.ShopItem, "promotions");

                ViewModel.SubscribeForUpdates();
                ViewModel.onStateUpdated += UpdateState;
                // Draws the state the promotion already has, since the handler above only reacts
                // to later changes.
                UpdateState(ViewModel.State);
                TimeTicker.SubscribeForSecondsTick(RefreshActivatedState);

                gameObject.SetActive(true);
            }

            public override void SetInvisible()
            {
                // Removed before the model is nulled, so no later tick reaches a null ViewModel.
                TimeTicker.UnsubscribeForSecondsTick(RefreshActivatedState);
                if (ViewModel != null)
                {
                    ViewModel.onStateUpdated -= UpdateState;
                    ViewModel.Dispose();
                    ViewModel = null;
                }
                buyButtonView.Terminate();
                iconView.Hide();
                gameObject.SetActive(false);
            }

            /// <summary>
            /// Polled every second; the view model ends the promotion when its time is up.
            /// </summary>
            private void RefreshActivatedState()
            {
                // Runs on every tick whatever the state; the label text is written even when the
                // promotion is not activated.
                ViewModel.RefreshActivatedState();
                elapsedTimeLabel.text = ViewModel.ElapsedTimeText;
            }

            private void UpdateState(PromotionViewModel.PromotionState state)
            {
                availableView.SetActive(state == PromotionViewModel.PromotionState.Available);
                activatedView.SetActive(state == PromotionViewModel.PromotionState.Activated);
                finishedView.SetActive(state == PromotionViewModel.PromotionState.Finished);

                // Entering the activated state fills the time at once instead of waiting up to a
                // second for the next tick.
                if (state == PromotionViewModel.PromotionState.Activated)
                {
                    ViewModel.RefreshActivatedState();
                    elapsedTimeLabel.text = ViewModel.ElapsedTimeText;
                }
            }
        }
    }
}
