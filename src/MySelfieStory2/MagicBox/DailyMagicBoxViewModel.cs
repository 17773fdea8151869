/*
 * Drives the daily box, id 1, which has two ways to open: a free open by rewarded video once per
 * period and a paid open at the configured wallet unlock price. The free open becomes available at
 * the stored reset time plus the daily period. Until then a countdown text is kept. A DataService
 * subscription recalculates that moment whenever the reset time changes. Registering an award
 * moves the box balance by the open price weight minus the award's price weight.
 */
namespace RalmeNex.MySelfieStory2.MagicBox
{
    using System;
    using RalmeNex.MySelfieStory2.Boosters;
    using RalmeNex.MySelfieStory2.Shop;
    using RalmeNex.RealTime;
    using RalmeNex.Shop;
    
    public class DailyMagicBoxViewModel : MagicBoxViewModel
    {
        /// <summary>
        /// Moment the free open becomes available again, compared against RealDateTime.UtcNow.
        /// </summary>
        private DateTime activationTime;

        private double durationMinutes;

        public DailyMagicBoxViewModel()
        {
            BoxId = 1;
            OpenPriceWeight = ConfigService.DailyBoxOpenPriceWeight;
            durationMinutes = ConfigService.GetDailyPeriod();

            var freePaymentMethod = new RewardedVideoPaymentMethod("PinkMagicBox");
            var inAppPaymentMethod = new WalletPaymentMethod(ConfigService.GetUnlockPrice());

            FreeShopItem = new ShopItem(freePaymentMethod);
            ShopItem = new ShopItem(inAppPaymentMethod);

            // Starts as available, then UpdateValues immediately recalculates it from the stored
            // reset time.
            IsFreeItemAvailable = true;
            UpdateValues(DataService.GetDailyBoxResetTime());
            // From here on every reported reset time recomputes activationTime and the free state.
            DataService.SubscribeForDailyBoxUpdated(UpdateValues);
        }

        public override void RefreshAward()
        {
            // Both shop items share one product built from the newly drawn award.
            Award = AwardScenarioService.GetAwardForDailyBox(ScenarioService.GetAvailableBoosters());
            var product = new MagicBoxProduct(Award);

            this.FreeShopItem.SetProduct(product);
            this.FreeShopItem.GetPrice();

            this.ShopItem.SetProduct(product);
            this.ShopItem.GetPrice();
        }

        public override void RefreshFreeItemState()
        {
            // Available when activationTime is now or earlier.
            this.IsFreeItemAvailable = this.activationTime.CompareTo(RealDateTime.UtcNow) <= 0;
            if (!this.IsFreeItemAvailable)
            {
                var remainingTime = this.activationTime.Subtract(RealDateTime.UtcNow);
                // Hours come from TotalHours, truncated, so a span longer than a day keeps
                // counting up instead of wrapping. For example, 1 day 1 h 3 m 7 s shows as
                // 25:03:07.
                this.ElapsedTimeText = string.Format(
                    "{0:D2}:{1:D2}:{2:D2}",
                    (int)remainingTime.TotalHours, 
                    remainingTime.Minutes, 
                    remainingTime.Seconds);
            }
        }

        public override void Reset()
        {
            DataService.ResetDailyBox();
        }

        public override void RegisterAward()
        {
            // Reads Award, so RefreshAward must have run first. Example: open price weight 100 and
            // award price weight 70 pass 30 to the daily balance.
            DataService.ApplyDailyBoxBalance(OpenPriceWeight - this.Award.PriceWeight);
        }

        private void UpdateValues(long dailyBoxResetTime)
        {
            // The stored reset time is read as DateTime ticks.
            var date = new DateTime(dailyBoxResetTime);
            this.activationTime = date.AddMinutes(this.durationMinutes);

            this.RefreshFreeItemState();
        }
    }
}
