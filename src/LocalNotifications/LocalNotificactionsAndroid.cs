/*
 * Android notification backend: clearing goes to NotificationManager.CancelAll, and scheduling
 * sends a notification whose title is the app's product name and whose body is the given text.
 */
using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

namespace RalmeNex.LocalNotifications
{
	internal class LocalNotificactionsAndroid : LocalNotificationsImplementation
	{
		public override bool IsNotificationsEnabled
		{
			get
			{
				return true;
			}
		}

		public override void RegisterForNotifications()
		{
		}

		public override void ClearAllNotifications()
		{
			NotificationManager.CancelAll();
		}

		public override void ScheduleNotification(string text,long delay,int badgeNumber)
		{
			// TimeSpan(long) reads delay as ticks of 100 ns, so a delay of 600000000 fires after
			// 60 seconds.
			NotificationManager.Send(new TimeSpan(delay),Application.productName,text,Color.red,NotificationIcon.Heart);
		}
	}
}
