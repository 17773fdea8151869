/*
 * Decides whether the promotions entry should draw attention: true only when no promotion is
 * running and reaching the next photo's follower target would take longer than the configured
 * threshold. Refresh recomputes the target, the growth and the promotion end time, then checks the
 * current follower count. Subscribing makes later follower changes run the same check.
 */
using System;
using UnityEngine;
using RalmeNex.RealTime;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Timeline;

namespace RalmeNex.MySelfieStory2.Promotions
{
    public class PromotionsAttentionViewModel
    {
		/// <summary>
		/// Invoked only when the Attention value actually changes, not on every check.
		/// </summary>
		public Action<bool> onAttentionStateUpdated;

        private bool attention;
        private int unlockSelfieAttentionSeconds;
        float followersGrowth;
        long promotionActiveTillTime;
        int targetFollowersCount;

        public PromotionsAttentionViewModel()
        {
            unlockSelfieAttentionSeconds =
                60 * ScenarioService.UnlockSelfieAttentionMinutes;

            Refresh();
        }

        public bool Attention
        {
            get
            {
                return attention;
            }
            private set
            {
                if (attention != value)
                {
                    attention = value;
                    if (onAttentionStateUpdated != null)
                        onAttentionStateUpdated(attention);
                }
            }
        }

        public void Refresh()
        {
            // This is the latest end time of any recorded promotion, in ticks, or 0 when there is
            // none.
            promotionActiveTillTime = ScenarioService.GetLastActivePromotionTime();
            targetFollowersCount = 0;
            int photoId;
            // A target is set only when there is no empty photo slot and a next photo exists.
            // Otherwise it stays 0, and Attention ends up false.
            if (!Timeline.DataService.TryGetEmptyPhotoId(out photoId))
            {
                if (Timeline.ScenarioService.TryGetNextPhoto(out photoId))
                {
                    var photoConfig = Timeline.ConfigService.GetTimelinePhotoConfig(photoId);
                    targetFollowersCount = photoConfig.followersCount;
                }
            }

            followersGrowth = ProfileStatistic.DataService.FollowersGrowth;

			// The current count is checked at once, so Attention is correct before any update
			// arrives.
			FollowersCountUpdatedHandler(ProfileStatistic.DataService.FollowersCount);
        }


        /// <summary>
        /// This must be paired with UnsubscribeFromUpdates, which removes the same handler.
        /// </summary>
        public void SubscribeForUpdates()
        {
            ProfileStatistic.DataService.SubscribeForFollowersCountUpdated(FollowersCountUpdatedHandler);
        }

        public void UnsubscribeFromUpdates()
        {
            ProfileStatistic.DataService.UnsubscribeForFollowersCountUpdated(FollowersCountUpdatedHandler);
        }

        private void FollowersCountUpdatedHandler(int followersCount)
        {
            // While any promotion is still running, attention is always off.
            if (promotionActiveTillTime > RealDateTime.UtcNow.Ticks)
            {
                Attention = false;
                return;
            }

            int followersDifference = targetFollowersCount - followersCount;

            if (followersDifference > 0)
            {
                // Seconds to reach the target are the shortfall divided by the growth rate. A
                // shortfall of 300 at 0.5 per second gives 600 seconds; with a 10-minute threshold
                // (600 seconds) that is not greater, so Attention is false.
                int secondsToTarget = Mathf.RoundToInt(followersDifference / followersGrowth);
                Attention = secondsToTarget > unlockSelfieAttentionSeconds;
            }
            else
            {
                Attention = false;
            }
        }
    }
}
