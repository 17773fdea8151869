namespace RalmeNex.MySelfieStory2.NotificationCenter
{
	using System;
	using RemoteConfig;

	public class UnreadNotificationsViewModel
	{

		public Action<int> onCountUpdated;

		public UnreadNotificationsViewModel()
		{
			Count = DataService.GetUnreadNotificationsCount();

			DataService.SubscribeForUnreadNotificationCountUpdated(SetCount);
		}

		public int Count { get; private set; }

		private void SetCount(int count)
		{
			// onCountUpdated fires only when the count actually changes; a repeated identical
			// count is dropped.
			if (Count != count)
			{
				Count = count;
				if (onCountUpdated != null)
				{
					onCountUpdated(Count);
				}
			}
		}
	}
}
