/*
 * Builds the ordered list of promotion view models for the store. Regular ids come from the
 * scenario and are limited to the configured count. Premium ids are never skipped for having been
 * activated before. Premium entries are inserted at set positions among the regular ones. Refresh
 * throws away the old view models and rebuilds the list. Activity is judged from the saved
 * activation records plus the configured duration.
 */
using System;
using System.Collections.Generic;
using RalmeNex.RealTime;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Promotions
{
    public class PromotionStoreViewModel
    {
        public List<PromotionViewModel> Promotions { get; private set; }
        private int maxCount;
        private const int PREMIUM_PROMO_INTERVAL = 2;

        public PromotionStoreViewModel()
        {
            Promotions = new List<PromotionViewModel>();
            // The cap is read once here, so config changes after construction are not seen by
            // Refresh.
            maxCount = ScenarioService.GetAvailablePromotionsCount();

            Refresh();
        }

        public void Refresh()
        {
            // The old view models are disposed before the list is cleared, so none is left
            // undisposed.
            foreach (var item in Promotions)
            {
                item.Dispose();
            }
            Promotions.Clear();

            var promoIds = GetAvailablePromotions(ScenarioService.GetPromotionIds(), true, maxCount);
            var premiumIds = ScenarioService.GetPremiumPromotionIds();
            var premiumList = GetAvailablePromotions(premiumIds, false, premiumIds.Count);

            for (int i = 0; i < premiumList.Count; i++)
            {
                // Insert positions are counted in the growing list. With regular [a,b,c,d] and
                // premium [P,Q], i=0 inserts at 2, giving [a,b,P,c,d], and i=1 inserts at 4,
                // giving [a,b,P,c,Q,d].
                int position = i * PREMIUM_PROMO_INTERVAL + PREMIUM_PROMO_INTERVAL;
                // The clamp means premium entries are appended at the end when the regular list is
                // short.
                position = Mathf.Clamp(position, 0, promoIds.Count);
                promoIds.Insert(position, premiumList[i]);
            }

            foreach (var item in promoIds)
            {
                Promotions.Add(new PromotionViewModel(item));
            }
        }

        /// <summary>
        /// Every active id is kept, even past maxCount. Inactive ids fill the remaining slots in
        /// scenario order. When skipActivated is true, an inactive id is dropped if it has ever
        /// been activated. Example: maxCount 5, 2 active and 4 eligible inactive gives the first 3
        /// inactive. The final list is sorted by id.
        /// </summary>
        private List<int> GetAvailablePromotions(List<int> promoIds, bool skipActivated, int maxCount)
        {
            var result = new List<int>();
            var inactive = new List<int>();
            foreach (var item in promoIds)
            {
                var datas = DataService.GetPromotionDatas(item);
                if (IsPromotionActive(item, datas))
                {
                    result.Add(item);
                    continue;
                }

                if (datas.Count == 0 || !skipActivated)
                    inactive.Add(item);
            }

            inactive = inactive.GetRange(0, Mathf.Clamp(maxCount - result.Count, 0, inactive.Count));
            result.AddRange(inactive);
            result.Sort();

            return result;
        }

        private bool IsPromotionActive(int id, List<PromotionData> data)
        {
            if (data.Count == 0) return false;

            long time = 0;
            foreach (var item in data)
            {
                if (item.activationTime > time)
                {
                    time = item.activationTime;
                }
            }
            var durationMinutes = ConfigService.GetDurationMinutes(id);
            // 600,000,000 ticks is one minute (100 ns per tick), so 10 minutes adds 6,000,000,000
            // ticks to the latest activation.
            var endTime = 600000000L * durationMinutes + time;
            return endTime > RealDateTime.UtcNow.Ticks;
        }
    }
}
