/*
 * Shows a reminder screen asking the player to turn on notifications, but only when the stored
 * preference is on and the platform reports notifications as disabled; otherwise Init runs the
 * finish callback at once and nothing is pushed. Init clears the preference before pushing, so
 * OnOkButton is the only path here that sets it back to true. The saved callback runs once, when
 * the screen disappears, whichever way it was closed.
 */
using RalmeNex.Localization;
using RalmeNex.LocalNotifications;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Settings;
using RalmeNex.OSGameHelpers;
using RalmeNex.UI;
using System;
using TMPro;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class LocalNotificationsViewController : UIViewController
        {
            public TextMeshProUGUI title;
            public TextMeshProUGUI description;
            public TextMeshProUGUI okButtonLabel;
            public TextMeshProUGUI skipBtnLabel;

            bool registeredForNotifications;

            System.Action callback;

            public void Init(Action finishCallback)
            {
                // The screen is skipped when the player has turned the reminder off or
                // notifications are already enabled; the callback still runs, synchronously and
                // before any push.
                if (!DataService.IsNotificationsOn || LocalNotificationManager.IsNotificationsEnabled)
                {
                    if (finishCallback != null) { finishCallback(); }
                    return;
                }

                // Clearing the preference here means that leaving through Back keeps it off, so
                // the next Init skips this screen.
                DataService.IsNotificationsOn = false;

                callback = finishCallback;
                NavigationController.Push(this);
            }

            public override void ViewWillAppear()
            {
                title.text = LocalizationManager.GetTranslation("ReminderScreen_Title");
                description.text = LocalizationManager.GetTranslation("ReminderScreen_Description");
                okButtonLabel.text = LocalizationManager.GetTranslation("ReminderScreen_Ok_Button_Label");
                skipBtnLabel.text = LocalizationManager.GetTranslation("ReminderScreen_Skip_Button_Label");

                base.ViewWillAppear();
            }


            public override void ViewDidDisappear()
            {
                base.ViewDidDisappear();
                if(callback != null)
                {
                    callback.Invoke();
                    // Cleared after it is invoked, so a later disappearance without a new Init
                    // does not run it again.
                    callback = null;
                }
            }

            public override void Back()
            {
                ExternalAnalytics.LogAcceptForPushNotifications(false);
                base.Back();
            }

            public void OnOkButton()
            {
                DataService.IsNotificationsOn = true;
                ExternalAnalytics.LogAcceptForPushNotifications(true);

                // The first OK asks the platform to register; after that, the app's system
                // settings page is opened instead.
                if (DataService.IsRegisteredForNotifications)
                {
                    GameHelper.OpenAppSettings();
                }
                else
                {
                    DataService.IsRegisteredForNotifications = true;
                    LocalNotificationManager.RegisterForNotifications();
                }

                // Calls base.Back rather than the override, so the decline event logged in Back is
                // not sent after an accept.
                base.Back();
            }
        }
    }
}
