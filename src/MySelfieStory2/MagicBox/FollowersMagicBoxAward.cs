/*
 * Grants followers in proportion to the player's current follower count, with a configured
 * minimum. Apply adds them to profile statistics and logs the grant to analytics.
 */
namespace RalmeNex.MySelfieStory2.MagicBox
{
    using RalmeNex.Localization;
    using RalmeNex.MySelfieStory2.Analytics;
    using RalmeNex.MySelfieStory2.ProfileStatistic;
    using RalmeNex.MySelfieStory2.Utils;
    using UnityEngine;
    
    public class FollowersMagicBoxAward : MagicBoxAward
    {
        public FollowersMagicBoxAward(FollowersMagicBoxAwardConfig config) : base(config)
        {
            // Example: percent 0.05 with 1010 followers gives 50.5, rounded up to 51; with a
            // minimum of 100 the award is 100. Count is fixed at construction, so later follower
            // changes do not alter it.
            int count = Mathf.CeilToInt(config.followersPercent * ProfileStatistic.DataService.FollowersCount);
            Count = count > config.minFollowersCount ? count : config.minFollowersCount;
            AwardTitle = LocalizationManager.GetTranslation("Followers_Label");
            AwardDescription = ValueFormat.FollowersCount(Count);
        }

        public int Count { get; private set; }

        public override void Apply()
        {
            ProfileStatistic.DataService.AddFollowers(Count);
            ExternalAnalytics.LogItemCraftedFromMagicBox("followers", "followers", Count);
        }
    }
}
