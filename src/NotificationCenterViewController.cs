/*
 * Lists notification center entries in a table, one cell per notification, with the prefab chosen
 * by the notification's content type. Cells are added on appearance and, while the screen is
 * shown, through the view model's new-notification event. On disappearance the entries are marked
 * as read, the event handler is removed and all cells are removed. Leaving the screen first goes
 * through the notifications reminder, which may show before the real Back runs.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.NotificationCenter;
using RalmeNex.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class NotificationCenterViewController : UIViewController
        {
            public TextMeshProUGUI title;
            public TextMeshProUGUI emptyLabel;
            public TableScrollView notificationsListView;
            public List<NotificationView> notificationViewPrefabs;
            public GameObject noNotificationsViews;
            public LocalNotificationsViewController localNotificationsController;
            List<TableScrollView.Cell> cells = new List<TableScrollView.Cell>();

            public NotificationCenterViewModel ViewModel
            {
                get;
                private set;
            }


            public override void ViewWillAppear()
            {
                title.text = LocalizationManager.GetTranslation("NotificationCenter_Title_Label");
                emptyLabel.text = LocalizationManager.GetTranslation("NotificationCenter_Empty_Label");

                // The empty-state view starts visible and AddNotification hides it on the first
                // entry, so it stays visible only when nothing is added.
                noNotificationsViews.SetActive(true);

                if (ViewModel == null)
                {
                    ViewModel = new NotificationCenterViewModel();

                }
                ViewModel.Refresh();
                foreach(var notification in ViewModel.Notifications)
                {
                    AddNotification(notification);
                }

                // Subscribed after the existing entries are added, so it only catches
                // notifications that arrive while the screen is shown.
                ViewModel.onNewNotificationReceived += AddNotification;
                base.ViewWillAppear();
            }

            public override void ViewDidDisappear()
            {
                ViewModel.MarkAsRead();
                ViewModel.onNewNotificationReceived -= AddNotification;

                notificationsListView.RemoveCells(cells);
                cells.Clear();
                base.ViewDidDisappear();
            }

            public override void Back()
            {
                // base.Back is passed as the finish callback; the reminder either runs it at once
                // or runs it after its own screen disappears.
                localNotificationsController.Init(base.Back);
            }

            void AddNotification(NotificationCenterViewModel.Notification notification)
            {
                noNotificationsViews.SetActive(false);
                // The integer value of contentType indexes the prefab list, so the list order must
                // follow the enum and cover every value, or the index is out of range.
                var prefab = notificationViewPrefabs[((int)notification.contentType)];
                cells.Add(notificationsListView.AddData(notification.contentId, prefab));
            }
        }
    }
}
