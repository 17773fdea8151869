// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): records scheduled and cancelled notifications and prints them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Heart
	}

	public class ScheduledNotification
	{
		internal ScheduledNotification(int id, TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			Id = id;
			Delay = delay;
			Title = title;
			Message = message;
			SmallIconColor = smallIconColor;
			SmallIcon = smallIcon;
		}

		public int Id { get; private set; }
		public TimeSpan Delay { get; private set; }
		public string Title { get; private set; }
		public string Message { get; private set; }
		public Color SmallIconColor { get; private set; }
		public NotificationIcon SmallIcon { get; private set; }
	}

	public static class NotificationManager
	{
		private static int lastId;

		/// <summary>Notifications scheduled and not cancelled yet, in the order they were sent.</summary>
		public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

		/// <summary>How many times CancelAll ran.</summary>
		public static int CancelAllCount { get; private set; }

		/// <summary>Ids count up from 1 in this process.</summary>
		public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			int id = ++lastId;
			Scheduled.Add(new ScheduledNotification(id, delay, title, message, smallIconColor, smallIcon));
			Console.WriteLine("Notification scheduled #" + id + " in " + delay + ": " + message);
			return id;
		}

		public static void CancelAll()
		{
			int count = Scheduled.Count;
			Scheduled.Clear();
			CancelAllCount++;
			Console.WriteLine("Notifications cancelled: " + count);
		}
	}
}
