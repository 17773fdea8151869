/*
 * Static entry point for local notifications. The Impl getter creates one
 * LocalNotificactionsAndroid the first time any public member runs and forwards every call to it.
 * Every caller then shares that instance for the rest of the process.
 */
namespace RalmeNex.LocalNotifications
{
	public class LocalNotificationManager
	{
		private static LocalNotificationsImplementation impl;

		public static bool IsNotificationsEnabled
		{
			get
			{
				return LocalNotificationManager.Impl.IsNotificationsEnabled;
			}
		}

		private static LocalNotificationsImplementation Impl
		{
			get
			{
				if(LocalNotificationManager.impl==null)
				{
					LocalNotificationManager.impl=new LocalNotificactionsAndroid();
				}
				return LocalNotificationManager.impl;
			}
		}

		public static void RegisterForNotifications()
		{
			LocalNotificationManager.Impl.RegisterForNotifications();
		}

		public static void ClearAllNotifications()
		{
			LocalNotificationManager.Impl.ClearAllNotifications();
		}

		/// <summary>
		/// Values pass through unchanged; the Android backend reads delay as TimeSpan ticks.
		/// </summary>
		public static void ScheduleNotification(string text,long delay,int badgeNumber)
		{
			LocalNotificationManager.Impl.ScheduleNotification(text,delay,badgeNumber);
		}
	}
}
