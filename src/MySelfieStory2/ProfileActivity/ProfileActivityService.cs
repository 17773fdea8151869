/*
 * Projects profile growth from per-selfie polynomials. From the last stored update time, each
 * selfie's timeline is split into segments that end at the next refresh point of its views or
 * attraction polynomial. Each segment's rate is multiplied by its length in seconds.
 * UpdateActivity writes per-segment selfie stats, the new update time and follower totals to
 * DataService, while GetFollowersOnTime runs the same walk without storing anything.
 */
using RalmeNex.MySelfieStory2.OfflineState;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.RealTime;
using System;

using UnityEngine;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class ProfileActivityService
    {
        private const string DATA_PLAYERPREFS_KEY = "ProfileActivity";


        private static ProfileActivityService instance;
        private long onlineDurationTicks;

        private ProfileActivityService()
        {
            // Minutes become ticks, the unit of every time value here; 60 minutes gives
            // 36,000,000,000 ticks.
            this.onlineDurationTicks = ConfigService.GetOnlineDurationMinutes() * TimeSpan.TicksPerMinute;
            this.ProfileActivity = new ProfileActivity();            
            this.ProfileActivity.SubscribeForUpdates();
        }

        private static ProfileActivityService Instance
        {
            get
            {
                // The instance is created on first use, so ConfigService must be ready before any
                // static member is called.
                if (instance == null)
                {
                    instance = new ProfileActivityService();                    
                }
                return instance;
            }
        }

        public static void UpdateActivity()
        {
            Instance.UpdateActivity(RealDateTime.UtcNow.Ticks);
        }

        public static float GetFollowersOnTime(long targetTime)
        {
            return Instance.GetFollowersOnTargetTime(targetTime);
        }

        public static long InitialStatisticTime { get => DataService.InitialTime; }
        /// <summary>
        /// Math.Round rounds halves to even by default, so 90 minutes gives 2 hours and 150 minutes
        /// also gives 2.
        /// </summary>
        public static int HoursFromStart { get => (int) Math.Round(new TimeSpan(UpdateStatisticTime - InitialStatisticTime).TotalHours); }
        public static long UpdateStatisticTime { get => DataService.UpdatedTime; }

        private ProfileActivity ProfileActivity { get; set; }

        private void UpdateActivity(long currentTime)
        {
            var followersGrowth = 0f;
            var totalViewsGrowth = 0f;

            // Caps the walk at the online duration: with 60 minutes configured, an update two
            // hours after the last one only covers the first hour.
            var time = Math.Min(UpdateStatisticTime + this.onlineDurationTicks, currentTime);

            foreach (var polynomialSelfie in this.ProfileActivity.SelfiePolynomials)
            {
                var selfieStatistic = new SelfieStatistic(polynomialSelfie.SelfieId);
                // Every selfie restarts its walk from the same stored update time.
                var from = UpdateStatisticTime;
                while (from < time)
                {
                    var viewsTime = Math.Min(polynomialSelfie.ViewsPolynomial.RefreshTime(from), time);
                    var attractionTime = Math.Min(polynomialSelfie.AttractionPolynomial.RefreshTime(from), time);
                    var to = Math.Min(viewsTime, attractionTime);
                    var segmentTicks = to - from;
                    // Ticks times 1e-7 is seconds, and the clamp is done in float, so a 30-minute
                    // segment gives a progress of 1800.
                    var progress = 0.0000001f * Mathf.Clamp(segmentTicks, 0, this.onlineDurationTicks);

                    selfieStatistic.viewsGrowth = polynomialSelfie.ViewsPolynomial.ValueAt(from);
                    selfieStatistic.viewsAmount = selfieStatistic.viewsGrowth * progress;
                                        
                    selfieStatistic.attraction = polynomialSelfie.AttractionPolynomial.ValueAt(from);
                    selfieStatistic.followersGrowth = selfieStatistic.viewsGrowth  * selfieStatistic.attraction;

                    followersGrowth += (selfieStatistic.followersGrowth * progress);

                    // A clone is stored because selfieStatistic is overwritten on the next
                    // segment.
                    DataService.RefreshSelfieStat(selfieStatistic.Clone());

                    // Starting one tick past the boundary keeps the walk moving even when a
                    // refresh time equals from.
                    from = to + 1;
                }
                // Only the rate from this selfie's last segment is added here.
                totalViewsGrowth += selfieStatistic.followersGrowth;
            }

            // The stored time becomes currentTime rather than the capped time, so anything past
            // the cap is not walked by later updates.
            DataService.SetUpdatedTime(currentTime);
            DataService.RefreshFollowersStat(followersGrowth, totalViewsGrowth);
        }        

        private float GetFollowersOnTargetTime(long targetTime)
        {
            var followersGrowth = 0f;
            // Uses the same cap as UpdateActivity, so any target past it returns the value at the
            // cap.
            targetTime = Math.Min(UpdateStatisticTime + this.onlineDurationTicks, targetTime);
            
            foreach (var polynomialSelfie in this.ProfileActivity.SelfiePolynomials)
            {
                var from = UpdateStatisticTime;
                while (from < targetTime)
                {
                    var viewsTime = Math.Min(polynomialSelfie.ViewsPolynomial.RefreshTime(from), targetTime);
                    var attractionTime = Math.Min(polynomialSelfie.AttractionPolynomial.RefreshTime(from), targetTime);
                    var to = Math.Min(viewsTime, attractionTime);
                    var segmentTicks = to - from;
                    var progress = 0.0000001f * Mathf.Clamp(segmentTicks, 0, this.onlineDurationTicks);

                    var viewsGrowth = polynomialSelfie.ViewsPolynomial.ValueAt(from);
                    var attraction = polynomialSelfie.AttractionPolynomial.ValueAt(from);

                    var followersGrowthInTime = viewsGrowth * attraction;
                    followersGrowth += (followersGrowthInTime * progress);

                    from = to + 1;
                }

            }
            return followersGrowth;
        }

    }
}
