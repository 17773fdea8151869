/*
 * Implements the trend feature. It is active while any current hashtag trend that matches this
 * selfie's hashtags covers the current time. It keeps the unexpired trends from
 * HashtagTrends.DataService, loaded on Refresh and extended by trend-added notifications.
 * UpdateTrends tests each unmatched trend against the selfie's current hashtags, and once a trend
 * matches it stays matched. Active state and remaining time change only when UpdateValues runs.
 */
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.Localization;
using RalmeNex.RealTime;
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieTrendFeatureViewModel : SelfieFeatureViewModel
	{
		public SelfieTrendFeatureViewModel(string selfieId)
		{
			Title = LocalizationManager.GetTranslation("Selfie_Feature_Trend_Title");
			Refresh(selfieId);
		}
		
		public override void Refresh(string selfieId)
		{
			SelfieId = selfieId;
			var trendsData = HashtagTrends.DataService.GetExistingTrends();
			existingTrends = new List<HashtagTrend>();
			foreach (var trendData in trendsData)
			{
				AddTrend(trendData);
			}
			// Trends start unmatched, so matching must run before UpdateValues or the feature
			// would read as inactive.
			UpdateTrends();
			UpdateValues();
		}
		
		public override void UpdateValues()
		{
			var isActive = false;
			var currentTime = RealDateTime.UtcNow;
			foreach (var trend in existingTrends)
			{
				// A trend counts only if it covers the current time and has already matched this
				// selfie's hashtags.
				if (trend.activationTime.CompareTo(currentTime) <= 0 && trend.finishTime.CompareTo(currentTime) > 0 && trend.matched)
				{
					isActive = true;
					break;
				}
			}
			IsActive = isActive;
			if (IsActive)
			{
				// This uses the same chained end-point search as the promotion feature, but skips
				// unmatched trends.
				var finish = RealDateTime.UtcNow;
				foreach (var trend in existingTrends)
				{
					if (!trend.matched)
						continue;
					
					if (trend.activationTime.CompareTo(finish) <= 0 && trend.finishTime.CompareTo(finish) > 0)
					{
						finish = trend.finishTime;
					}
				}
				ElapsedTime = finish.Subtract(RealDateTime.UtcNow);
			}
		}
		
		public void SubscribeForUpdates()
		{
			HashtagTrends.DataService.SubscribeForDataAdded(OnTrendAddedHandler);
			DataService.SubscribeForHashtagAddedOrUnholded(OnHashtagAddedHandler);
		}
		
		public void Dispose()
		{
			HashtagTrends.DataService.UnsubscribeForDataAdded(OnTrendAddedHandler);
			DataService.UnsubscribeForHashtagAddedOrUnholded(OnHashtagAddedHandler);
		}
		
		private void OnTrendAddedHandler(TrendData data)
		{
			AddTrend(data);
			UpdateTrends();
		}
		
		private void OnHashtagAddedHandler(SelfieData.SelfieHashtagData hashtagData, SelfieData selfieData)
		{
			// Notifications with holdded set are ignored here. Notifications without the flag
			// trigger a re-check even when they are for another selfie, because the selfie is not
			// compared.
			if (hashtagData.holdded)
				return;
				
			UpdateTrends();
		}
		
		private void UpdateTrends()
		{
			// The hashtags are read fresh from DataService each time, not from the notification
			// payload.
			var hashtags = DataService.GetHashtagsForSelfieData(DataService.GetSelfieData(SelfieId));
			foreach (var trend in existingTrends)
			{
				// Trends that have already matched are never tested again.
				if (!trend.matched)
				{
					trend.matched = HashtagTrends.ConfigService.IsTrendMatched(trend.id, hashtags);
				}
			}
		}
		
		private void AddTrend(TrendData data)
		{
			// The trend's activation time is stored as ticks, and its duration comes from
			// HashtagTrends config in minutes.
			var duration = HashtagTrends.ConfigService.GetDurationMinutes(data.trendId);
			var activationTime = new DateTime(data.activationTime);
			var finishTime = activationTime.AddMinutes(duration);
			// Expired trends are dropped. For example, a trend activated at 10:00 with a 30-minute
			// duration is not kept at 10:40.
			if (finishTime.CompareTo(RealDateTime.UtcNow) > 0)
			{
				var trend = new HashtagTrend(data.trendId, activationTime, finishTime);
				existingTrends.Add(trend);
			}
		}
		
		private List<HashtagTrend> existingTrends;
		public class HashtagTrend
		{
			public int id;
			public DateTime activationTime;
			public DateTime finishTime;
			/// <summary>
			/// This starts as false and is set only by UpdateTrends.
			/// </summary>
			public bool matched;
			public HashtagTrend(int id, DateTime activationTime, DateTime finishTime)
			{
				this.id = id;
				this.activationTime = activationTime;
				this.finishTime = finishTime;
			}
		}
	}
}
