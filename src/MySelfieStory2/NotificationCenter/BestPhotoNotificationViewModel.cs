/*
 * Builds the display data for a best photo notification. Refresh resolves the feature id to a
 * selfie, its small image and its views growth, then computes the finish time and formats the
 * localized description. The finish time is the stored activation ticks plus the configured
 * duration. ElapsedTimeText and IsFinished compare it with RealDateTime.UtcNow on every read, so
 * they move with the clock between refreshes.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    using System;
    using RalmeNex.AssetBundles;
    using RalmeNex.Localization;
    using RalmeNex.MySelfieStory2.Selfies;
    using RalmeNex.MySelfieStory2.TopSelfies;
    using RalmeNex.RealTime;
    
    public class BestPhotoNotificationViewModel
    {
        public BestPhotoNotificationViewModel(int featureId)
        {
            Title = LocalizationManager.GetTranslation("Notification_BestPhoto_Title");
            Refresh(featureId);
        }

        public string SelfieId { get; private set; }

        public BundleSprite Photo { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public DateTime FinishTime { get; private set; }

        public string ElapsedTimeText 
        {
            get
            {
                // Past the finish time the span is negative. For example, 5 min 3 s late prints
                // 00:-05:-03, so the text is only meaningful while IsFinished is false.
                var time = this.FinishTime.Subtract(RealDateTime.UtcNow);
                var timeLabel = LocalizationManager.GetTranslation("LeftTime_Label");
                return string.Format("{0}: {1:D2}:{2:D2}:{3:D2}", timeLabel, (int)time.TotalHours, time.Minutes, time.Seconds);
            }
        }

        public float ViewsGrowth { get; private set; }

        public bool IsFinished
        {
            get
            {
                return FinishTime.CompareTo(RealDateTime.UtcNow) <= 0;
            }
        }

        public void Refresh(int featureId)
        {
            SelfieId = TopSelfies.ConfigService.GetSelfieId(featureId);
            SelfieConfig config = Selfies.ConfigService.GetConfig(SelfieId);
            Photo = new BundleSprite(config.ImageId, config.SmallImageUrl);
            ViewsGrowth = TopSelfies.ConfigService.GetViewsGrowth(featureId);
            // Activation time is stored as DateTime ticks.
            long activationTime = TopSelfies.DataService.GetTopData(featureId).activationTime;
            int durationMinutes = TopSelfies.ConfigService.GetDurationMinutes(featureId);
            // Duration is in minutes. For example, activation at 10:00 with 90 minutes finishes at
            // 11:30.
            FinishTime = new DateTime(activationTime).AddMinutes(durationMinutes);

            var format = LocalizationManager.GetTranslation("Notification_BestPhoto_Description_Format");
            this.Description = string.Format(format, Utils.ValueFormat.ViewsGrowth(this.ViewsGrowth));
        }
    }
}
