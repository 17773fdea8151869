/*
 * Feeds a notification badge with the count of completed achievements and keeps it updated through
 * the view model's count event.
 */
using System;
using RalmeNex.MySelfieStory2.Achievements;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	public class CompletedAchievementsBadge : NotificationBadgeView
	{
		public CompletedAchievementsViewModel ViewModel { get; private set; }

		public void Init()
		{
			// The view model is kept across Terminate, so a later Init reuses it.
			if (ViewModel == null)
			{
				ViewModel = new CompletedAchievementsViewModel();
			}

			// The current count is drawn first and only then subscribed to, so the badge is
			// correct before any update arrives.
			UpdateView(ViewModel.Count);
			ViewModel.onCountUpdated += UpdateView;
		}

		public void Terminate()
		{
			if (ViewModel != null)
			{
				ViewModel.onCountUpdated -= UpdateView;
			}
		}
	}
}
