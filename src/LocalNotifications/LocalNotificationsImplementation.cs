/*
 * Abstract contract that LocalNotificationManager forwards to: an enabled flag, registration,
 * clearing, and scheduling by text, delay and badge number.
 */
namespace RalmeNex.LocalNotifications
{
	internal abstract class LocalNotificationsImplementation
	{
		public abstract bool IsNotificationsEnabled
		{
			get;
		}

		public abstract void RegisterForNotifications();

		public abstract void ClearAllNotifications();

		public abstract void ScheduleNotification(string text,long delay,int badgeNumber);
	}
}
