/*
 * Presents one promotion for the UI. The constructor builds a wallet-priced ShopItem and a
 * localized description, title and icon from ConfigService. It then derives the finish time from
 * the activations DataService has recorded and uses it to pick the first state. After
 * SubscribeForUpdates, activation events from DataService recompute the finish time and move the
 * state to Activated or Finished, and Dispose removes that handler again. RefreshActivatedState
 * reads the clock again to rebuild the countdown text and turns an expired promotion into
 * Finished. Every state change goes through the State setter, which raises onStateUpdated only
 * when the value actually changes.
 */
using System;

using UnityEngine;

using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Utils;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Shop;

using RalmeNex.Localization;
using RalmeNex.RealTime;

namespace RalmeNex.MySelfieStory2.Promotions
{
    public class PromotionViewModel
    {
        public enum PromotionState
        {
            Available,
            Activated,
            Finished
        }

        public int PromotionId { get; private set; }
        /// <summary>
        /// Raised with the new state by the State setter; it is still null inside the constructor,
        /// so the first state chosen there is never reported.
        /// </summary>
        public System.Action<PromotionState> onStateUpdated;

        private PromotionState state;
        public PromotionState State
        {
            get
            {
                return state;
            }
            private set
            {
                // Equal values are skipped, so repeated refreshes that keep the same state do not
                // notify listeners again.
                if (state != value)
                {
                    this.state = value;
                    if (onStateUpdated != null)
                    {
                        onStateUpdated(state);
                    }
                }
            }
        }

        public ShopItem ShopItem { get; private set; }
        public DateTime FinishTime { get; private set; }
        public string Title { get; private set; }
        public string ElapsedTimeText { get; private set; }
        public string Description { get; private set; }
        private double durationMinutes;

        public BundleSprite Icon { get; private set; }

        public PromotionViewModel(int promotionId)
        {
            // default(DateTime) is DateTime.MinValue, which is earlier than any current time, so a
            // promotion with no activation data starts as Available.
            FinishTime = default(DateTime);
            this.PromotionId = promotionId;
            var product = new PromotionProduct(promotionId);
            var paymentMethod = new WalletPaymentMethod(ConfigService.GetPrice(PromotionId));
            ShopItem = new ShopItem(product, paymentMethod);
            durationMinutes = ConfigService.GetDurationMinutes(PromotionId);
            var viewsGrowthRate = ConfigService.GetViewsGrowthRate(PromotionId);
            var durationText = ValueFormat.MinutesToString((int)durationMinutes, false);
            var descriptionFormat = LocalizationManager.GetTranslation("Promotion_Description_Format");
            // The growth rate is shown as a percentage (0.25 becomes 25), and the duration was cut
            // to whole minutes before it was formatted.
            Description = string.Format(descriptionFormat, Mathf.RoundToInt(viewsGrowthRate * 100), durationText);
            Title = ConfigService.GetPromotionTitle(PromotionId);
            Icon = new BundleSprite(ConfigService.GetPromotionIconId(PromotionId),
                ConfigService.GetPromotionIconPath(PromotionId));
            RefreshFinishTime();
            State = FinishTime.CompareTo(RealDateTime.UtcNow) <= 0 ? PromotionState.Available : PromotionState.Activated;
        }

        public void SubscribeForUpdates()
        {
            DataService.SubscribeForPromotionActivated(RefreshData);
        }

        public void Dispose()
        {
            DataService.UnsubscribeForPromotionActivated(RefreshData);
        }

        public void RefreshActivatedState()
        {
            // Only an active promotion has a countdown; Available and Finished promotions leave
            // ElapsedTimeText and State as they are.
            if (State != PromotionState.Activated)
            {
                return;
            }
			
            TimeSpan finishDiff = FinishTime.Subtract(RealDateTime.UtcNow);

            var localizedFormat = LocalizationManager.GetTranslation("LeftTime_Label");
            // Hours come from TotalHours, so they do not wrap at a day: 1 day 2 h 3 min 4 s left
            // shows as 26:03:04.
            ElapsedTimeText = string.Format("{0}: {1:D2}:{2:D2}:{3:D2}", localizedFormat, (int)finishDiff.TotalHours, finishDiff.Minutes, finishDiff.Seconds);
            State = FinishTime.CompareTo(RealDateTime.UtcNow) > 0 ? PromotionState.Activated : PromotionState.Finished;
        }

        private void RefreshData(PromotionData data)
        {
            // Activation events for every promotion arrive here, so events for other ids are
            // ignored.
            if (data.id != PromotionId)
            {
                return;
            }
            RefreshFinishTime();
            // Recording an activation can only lead to Activated or Finished, never back to
            // Available.
            State = FinishTime.CompareTo(RealDateTime.UtcNow) > 0 ? PromotionState.Activated : PromotionState.Finished;
        }

        private void RefreshFinishTime()
        {
            var datas = DataService.GetPromotionDatas(PromotionId);
            // With no records, FinishTime keeps its previous value and is not reset.
            if (datas.Count == 0)
            {
                return;
            }
            // The latest activation across all records wins. activationTime is read as DateTime
            // ticks, and the promotion duration is added on top.
            long activationTime = 0;
            foreach (var promo in datas)
            {
                if (promo.activationTime > activationTime)
                {
                    activationTime = promo.activationTime;
                }
            }
            FinishTime = new DateTime(activationTime).AddMinutes(durationMinutes);
        }
    }
}
