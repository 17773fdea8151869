/*
 * Builds the list of local reminders, each pairing a delay in ticks from the current UTC time with
 * a localized text. GetReminders gathers them in this order: an optional photo-of-you reminder, an
 * optional promotion reminder, new-photo and new-author reminders, and one offline reminder per
 * OFFLINE_GAPS_MINUTES entry. The new-photo and new-author reminders come from follower growth
 * that GetFollowersGaps predicts in five-minute steps. Each step's configured unlocks are compared
 * with the photos and authors already held. The earliest predicted photo decides which offline
 * texts mention a photo.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.OfflineState;
using RalmeNex.MySelfieStory2.ProfileActivity;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.RealTime;
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Reminders
{
    public struct Reminder
    {
        /// <summary>
        /// As GetReminders fills it, this is an offset in ticks from the current UTC time, not an
        /// absolute time.
        /// </summary>
        public long delayTime;
        public string text;

        public Reminder(long delayTime, string text)
        {
            this.delayTime = delayTime;
            this.text = text;
        }
    }

    public class ReminderScenario
    {
        /// <summary>
        /// Predicted total follower count at a tick offset from now.
        /// </summary>
        private struct FollowersGap
        {
            public long delayTime;
            public int followersCount;

            public FollowersGap(int followersCount, long delayTime)
            {
                this.followersCount = followersCount;
                this.delayTime = delayTime;
            }
        }

        private const int REFRESH_FOLLOWERS_MINUTES = 5;
        private const int ACTIVE_PROMO_DELAY_FROM_OFFLINE_MINUTES = 30;
        /// <summary>
        /// Minutes added after the offline duration for each offline reminder; an entry's index
        /// also selects its term, so six offline reminders are always added.
        /// </summary>
        private static readonly List<int> OFFLINE_GAPS_MINUTES = new List<int> { 0, 10*60, 22*60, 46*60, 70*60, 166*60 };

        public static List<Reminder> GetReminders()
        {
            long utcTimeNow = RealDateTime.UtcNow.Ticks;
            List<Reminder> result = new List<Reminder>();

            result.AddRange(GetPhotoOfYouReminder(utcTimeNow));

            int emptyPhotoId;
            // Zero when TryGetEmptyPhotoId succeeds, so every offline reminder uses the with-photo
            // text; otherwise long.MaxValue until a predicted new photo lowers it to that gap's
            // delay.
            long firstPhotoTime = Timeline.DataService.TryGetEmptyPhotoId (out emptyPhotoId) ? 0 : long.MaxValue;
            long offlineDuration = TimeSpan.TicksPerMinute * OfflineState.ConfigService.GetOnlineDurationMinutes();

            long lastPromoTime = Promotions.ScenarioService.GetLastActivePromotionTime();
            long timeDiff = lastPromoTime - utcTimeNow;
            long promoDelay = TimeSpan.TicksPerMinute * ACTIVE_PROMO_DELAY_FROM_OFFLINE_MINUTES + offlineDuration;
            // The promotion time must lie at least 30 minutes plus twice the offline duration
            // ahead: with 60 offline minutes it must be 150 minutes away, and the reminder fires
            // after 90.
            if (timeDiff - offlineDuration >= promoDelay)
            {
                string text = LocalizationManager.GetTranslation(Terms.Reminder_Offline30minutesWithPromo_Text(0));
                result.Add(new Reminder(promoDelay, text));
            }

            List<FollowersGap> gaps = GetFollowersGaps(utcTimeNow, offlineDuration);

            List<int> availablePhotos = Timeline.DataService.GetPhotosIds();
            List<AuthorId> unlockedAuthors = CommentsAuthors.DataService.GetUnlockedAuthors();

            bool notificationShowed = false;

            foreach (var gap in gaps)
            {
                // Only the first gap that brings any new photo adds photo reminders, one per new
                // ID; later gaps skip the photo check, while authors are checked at every gap.
                if (!notificationShowed)
                {
                    //check photos
                    var availablePhotoIds = Timeline.ConfigService.GetAvailablePhotoIds(gap.followersCount);

                    foreach (var photoId in availablePhotoIds)
                    {
                        if (!availablePhotos.Contains(photoId))
                        {
                            // Recording the ID means a repeated entry in the configured list is
                            // announced once.
                            availablePhotos.Add(photoId);
                            Reminder reminder = new Reminder(gap.delayTime,
                                LocalizationManager.GetTranslation(Terms.Reminder_NewPhoto_Text(0)));
                            result.Add(reminder);
                            firstPhotoTime = Math.Min(firstPhotoTime, gap.delayTime);
                            notificationShowed = true;
                        }
                    }
                }

                //check authors
                var availableAuthors = CommentsAuthors.ConfigService.GetAvailableAuthors(gap.followersCount);

                foreach (var authorId in availableAuthors)
                {
                    if (!unlockedAuthors.Contains(authorId))
                    {
                        // Recording the author means each author is announced only at the first
                        // gap whose follower count unlocks it.
                        unlockedAuthors.Add(authorId);
                        var authorName = CommentsAuthors.ConfigService.GetAuthorName(authorId);
                        var text = LocalizationManager.GetTranslation(Terms.Reminder_NewAuthor_Term(0));
                        // The translated term is used as a format string whose {0} receives the
                        // author's name.
                        Reminder reminder = new Reminder(gap.delayTime, string.Format(text, authorName));
                        result.Add(reminder);
                    }
                }
            }

            for (int oi = 0; oi < OFFLINE_GAPS_MINUTES.Count; oi++)
            {
                int minutes = OFFLINE_GAPS_MINUTES[oi];
                long diffDelay = TimeSpan.TicksPerMinute * minutes + offlineDuration;
                // With 60 offline minutes the second entry gives 660 minutes; the photo text is
                // used when the earliest predicted photo comes at or before that delay.
                bool newPhotoReachable = firstPhotoTime <= diffDelay;

                string keyTerm = newPhotoReachable ? Terms.Reminder_OfflineWithPhoto_Text(oi, 0) : Terms.Reminder_Offline_Text(oi, 0);
                string diffText = LocalizationManager.GetTranslation(keyTerm);

                result.Add(new Reminder(diffDelay, diffText));
            }

            return result;
        }

        /// <summary>
        /// Returns zero or one reminder: only a next activation time later than currentTime yields
        /// one, delayed by the difference in ticks.
        /// </summary>
        private static List<Reminder> GetPhotoOfYouReminder(long currentTime)
        {
            List<Reminder> result = new List<Reminder>();
            var nextActivationTime = Timeline.ScenarioService.GetNextPhotoActivationTime();
            if (nextActivationTime > currentTime)
            {
                var text = LocalizationManager.GetTranslation(Terms.Reminder_NewPhotoOfYou_Text(0));
                result.Add(new Reminder(nextActivationTime - currentTime, text));
            }
            return result;
        }

        /// <summary>
        /// The loop steps while the previous step was within duration, so one step past it is
        /// included: 60 minutes gives 13 gaps at 5 to 65 minutes, zero gives one at 5, and a
        /// negative duration gives none.
        /// </summary>
        private static List<FollowersGap> GetFollowersGaps(long currentTime, long duration)
        {
            var result = new List<FollowersGap>();

            int currentFollowersCount = ProfileStatistic.DataService.FollowersCount;

            long gapTime = 0;

            while (gapTime <= duration)
            {
                gapTime += TimeSpan.TicksPerMinute * REFRESH_FOLLOWERS_MINUTES;
                var statistic = ProfileActivityService.GetFollowersOnTime(gapTime + currentTime);
                // Fractional growth is rounded up, so 12.2 adds 13 to the current follower total.
                FollowersGap gap = new FollowersGap(currentFollowersCount + UnityEngine.Mathf.CeilToInt(statistic), gapTime);
                result.Add(gap);
            }

            return result;
        }

    }
}
