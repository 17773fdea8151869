/*
 * Serializable saved state of the notification center: the last refresh time and the stored
 * notification records.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    using System.Collections.Generic;
    
    [System.Serializable]
    public class NotificationCenterData
    {
        public long refreshTime;
        public List<NotificationData> notifications = new List<NotificationData>();
    }
}
