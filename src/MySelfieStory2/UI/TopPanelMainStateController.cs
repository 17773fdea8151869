/*
 * Keeps the followers labels in the main state up to date and runs a once-per-second refresh while
 * the panel is active. Init captures a baseline follower count and statistic time and subscribes
 * the labels only once. It subscribes Refresh to the seconds ticker on every call, and Terminate
 * removes that subscription. When the follower count rises after a long enough gap between
 * statistic updates, the offline-activity dialog reports the gain.
 */
using TMPro;
using UnityEngine;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.ProfileActivity;
using RalmeNex.MySelfieStory2.Utils;
using RalmeNex.TimeUtils;
using RalmeNex.MySelfieStory2.Timeline;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TopPanelMainStateController : MonoBehaviour
    {
        public TextMeshProUGUI followersCountLabel;
        public TextMeshProUGUI followersGrowthLabel;
        public OfflineActivityDialog offlineActivityCtrl;

        /// <summary>
        /// Starts at 60, so the first Refresh saves statistics and updates photos of you. After
        /// that this happens on every 60th tick.
        /// </summary>
        private int secondsCount = 60;
        public int minOfflineDuration = 15;

        private bool isInitialized;
        private long lastUpdateTime;
        private int lastFollowersCount;

        public void Init()
        {
            if (!isInitialized)
            {
                lastFollowersCount = ProfileStatistic.DataService.FollowersCount;
                lastUpdateTime = ProfileActivityService.UpdateStatisticTime;

                RefreshFollowersCount(ProfileStatistic.DataService.FollowersCount);
                RefreshFollowersGrowth(ProfileStatistic.DataService.FollowersGrowth);

                ProfileStatistic.DataService.SubscribeForFollowersCountUpdated(RefreshFollowersCount);
                ProfileStatistic.DataService.SubscribeForFollowersGrowthUpdated(RefreshFollowersGrowth);

                isInitialized = true;
            }

            Refresh();
            TimeTicker.SubscribeForSecondsTick(Refresh);
        }

        public void Terminate()
        {
	        TimeTicker.UnsubscribeForSecondsTick(Refresh);
        }

        void Refresh()
        {
	        ProfileActivityService.UpdateActivity();
	        if (secondsCount >= 60)
	        {
		        ProfileStatistic.DataService.Save();
		        Timeline.ScenarioService.UpdatePhotoOfYou();
		        secondsCount = 0;
	        }
	        secondsCount++;
        }
        
        void RefreshFollowersCount(int count)
        {
	        long tmpLastUpdateTime = ProfileActivityService.UpdateStatisticTime;
			if(count > lastFollowersCount)
			{
				// The time difference is divided by 600,000,000 and rounded. For example,
				// 9,000,000,000 gives 15, which meets the default minOfflineDuration of 15.
				int offlineTime = Mathf.RoundToInt((tmpLastUpdateTime - lastUpdateTime) / 600000000f);
				if (offlineTime >= minOfflineDuration)
				{
					offlineActivityCtrl.Init(count - lastFollowersCount, offlineTime); 
				}
			}
	        // The baseline is updated on every call, including when the count falls, so each gain
	        // is measured from the previous update.
	        lastUpdateTime = tmpLastUpdateTime;
			lastFollowersCount = count;
			
			followersCountLabel.text = ValueFormat.FollowersCount (count);
        }

        void RefreshFollowersGrowth(float growth)
        {
            followersGrowthLabel.text = ValueFormat.FollowersGrowth (growth);
        }
    }
}
