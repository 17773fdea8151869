/*
 * Holds the notification list shown in the notification center. Refresh rebuilds it from the
 * stored records, oldest activation time first. A subscription appends each newly added record and
 * raises onNewNotificationReceived. MarkAsRead prunes storage and stamps the refresh time, but it
 * leaves the in-memory list as is, so a later Refresh is needed to drop removed entries.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using RalmeNex.RealTime;
    
    public class NotificationCenterViewModel
    {
        public Action<Notification> onNewNotificationReceived;

        public NotificationCenterViewModel()
        {
            Notifications = new List<Notification>();

            DataService.SubscribeForNotificationAdded(AddNotification);
        }

        public List<Notification> Notifications { get; private set; }

        public void Refresh()
        {
            // A new list replaces the old one, so anyone holding the previous Notifications
            // reference keeps the stale contents.
            Notifications = new List<Notification>();

            var list = DataService.GetNotifications();
            // OrderBy is stable, so records with equal activation times keep their stored order.
            list = list.OrderBy(h => h.activationTime).ToList();
            foreach (var notificationData in list)
            {
                var notification = new Notification(notificationData.contentId, notificationData.contentTypeId);
                this.Notifications.Add(notification);
            }
        }

        public void MarkAsRead()
        {
            // Passes a cutoff of one hour before now together with the count 10; the removal rule
            // itself is up to DataService.
            DataService.RemoveOldNotifications(RealDateTime.UtcNow.Subtract(TimeSpan.FromHours(1)), 10);
            DataService.UpdateRefreshTime(RealDateTime.UtcNow);
        }

        private void AddNotification(NotificationData data)
        {
            var notification = new Notification(data.contentId, data.contentTypeId);
            // Appended at the end without re-sorting.
            Notifications.Add(notification);
            this.onNewNotificationReceived?.Invoke(notification);
        }

        public struct Notification
        {
            public int contentId;
            public ContentTypeId contentType;

            public Notification(int contentId, int contentTypeId)
            {
                this.contentId = contentId;
                // The int is cast to the enum without a range check, so an unknown id keeps its
                // number.
                this.contentType = (ContentTypeId)contentTypeId;
            }
        }
    }
}
