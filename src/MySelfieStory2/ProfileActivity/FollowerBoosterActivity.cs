/*
 * Wraps one follower booster as an EndingFunc whose value is the booster's growth rate inside its
 * active window. Its DefaultValue of 1 keeps it a neutral factor outside that window, because
 * FollowerBoostersActivity multiplies boosters together.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.FollowerBoosters;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class FollowerBoosterActivity : EndingFunc
    {
        public FollowerBoosterActivity (FollowerBoosterData data)
        {
            BoosterId = (FollowerBoosterId)data.id;
            Value = ConfigService.GetFollowersGrowthRate(BoosterId);
            DefaultValue = 1;
            RefreshData(data);
        }

        public void RefreshData(FollowerBoosterData data)
        {
            InitialTime = data.activeTime;
            FinishTime = data.finishTime;
        }

        public FollowerBoosterId BoosterId { get; private set; }
    }
}
