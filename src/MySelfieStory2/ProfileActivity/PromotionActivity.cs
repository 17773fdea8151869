/*
 * Represents one promotion as an EndingFunc. From its activation time and for the configured
 * number of minutes, it yields the promotion's views growth rate, and 0 outside that window.
 */
using UnityEngine;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Promotions;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class PromotionActivity : EndingFunc
    {
        public PromotionActivity(PromotionData data)
        {
            PromotionId = data.id;
            InitialTime = data.activationTime;
            DurationSeconds = 60 * ConfigService.GetDurationMinutes(PromotionId);
            Value = ConfigService.GetViewsGrowthRate(PromotionId);
        }

        public int PromotionId { get; private set; }
    }
}
