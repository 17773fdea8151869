// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): prints scheduled and cancelled notifications.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Heart
	}

	public static class NotificationManager
	{
		private static int lastId;
		private static int scheduledCount;

		/// <summary>Ids count up from 1 in this process.</summary>
		public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			int id = ++lastId;
			scheduledCount++;
			Console.WriteLine("Notification scheduled #" + id + " in " + delay + ": " + message);
			return id;
		}

		public static void CancelAll()
		{
			Console.WriteLine("Notifications cancelled: " + scheduledCount);
			scheduledCount = 0;
		}
	}
}
