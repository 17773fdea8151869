/*
 * Shows a summary after time offline. Init fills in the title, the offline duration, the followers
 * gained and a description built from the configured online duration, then pushes the dialog
 * unless it is already on screen. When the dialog closes, the notifications reminder is offered,
 * and an analytics event is logged if notifications are enabled once the reminder finishes.
 */
using TMPro;

using RalmeNex.UI;
using RalmeNex.Localization;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class OfflineActivityDialog : UIViewController
        {
            public LocalNotificationsViewController localNotificationsController;
            public TextMeshProUGUI titleLabel;
            public TextMeshProUGUI offlineLabel;
            public TextMeshProUGUI followersLabel;
            public TextMeshProUGUI descriptionLabel;
            public TextMeshProUGUI okButtonLabel;

            public void Init(int followersCount, int offlineDurationMinutes)
            {
                titleLabel.text = LocalizationManager.GetTranslation("OfflineActivity_Title_Label");

                int onlineDurationMinutes = OfflineState.ConfigService.GetOnlineDurationMinutes();

                string descriptionFormat = LocalizationManager.GetTranslation("OfflineActivity_Description_Format");

                // The {0} in the localized format takes the configured online duration, formatted
                // as minutes text.
                descriptionLabel.text = string.Format(descriptionFormat, Utils.ValueFormat.MinutesToString(onlineDurationMinutes, false));

                okButtonLabel.text = LocalizationManager.GetTranslation("OfflineActivity_OkButton_Label");
                offlineLabel.text = Utils.ValueFormat.MinutesToString(offlineDurationMinutes, false);
                followersLabel.text = string.Format("+ {0}", Utils.ValueFormat.FollowersCount(followersCount));

                // Calling Init while the dialog is showing only refreshes its labels and does not
                // push a second copy.
                if (NavigationController.CurrentScreen != this)
                {
                    NavigationController.Push(this);
                }
            }

            public override void ViewDidDisappear()
            {
                base.ViewDidDisappear();

                localNotificationsController.Init(() =>
                    {
                        // Checked when the reminder's callback runs, which is at once when the
                        // reminder is skipped, so notifications already enabled beforehand also
                        // log the event.
                        if(LocalNotifications.LocalNotificationManager.IsNotificationsEnabled)
                        {
                            Analytics.ExternalAnalytics.LogPushNotificationEnable();
                        }
                    });
            }
        }
    }
}
