/*
 * Implements the promotion feature. It is active while any promotion known to
 * Promotions.DataService covers the current time, and that test does not depend on the selfie id.
 * Refresh rebuilds the list of unexpired promotions. After SubscribeForUpdates, newly activated
 * promotions are appended, but IsActive and ElapsedTime only change on the next UpdateValues.
 */
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.Localization;
using RalmeNex.RealTime;
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfiePromoFeatureViewModel : SelfieFeatureViewModel
	{
		public SelfiePromoFeatureViewModel(string selfieId)
		{
			Title = LocalizationManager.GetTranslation("Selfie_Feature_Promo_Title");
			Refresh(selfieId);
		}
		
		public override void Refresh(string selfieId)
		{
			SelfieId = selfieId;
			var promotionsData = Promotions.DataService.GetPromotions();
			promotions = new List<SelfiePromotion>();
			foreach (var promotionData in promotionsData)
			{
				AddPromotion(promotionData);
			}
			UpdateValues();
		}
		
		public override void UpdateValues()
		{
			var isActive = false;
			var currentTime = RealDateTime.UtcNow;
			foreach (var promotion in promotions)
			{
				// A promotion covers the current time when its activation time is at or before now
				// and its finish time is after now.
				if (promotion.activationTime.CompareTo(currentTime) <= 0 && promotion.finishTime.CompareTo(currentTime) > 0)
				{
					isActive = true;
					break;
				}
			}
			
			IsActive = isActive;
			// While the feature is inactive, ElapsedTime keeps its last value.
			if (IsActive)
			{
				// The end point starts at now and is pushed to the finish of each promotion that
				// contains the current end point, so overlapping windows chain together. For
				// example, with A from 10:00 to 11:00 and B from 10:30 to 12:00 at 10:45, A moves
				// it to 11:00 and B then moves it to 12:00. Only promotions later in the list can
				// extend the end point found so far.
				var finish = RealDateTime.UtcNow;
				foreach (var promotion in promotions)
				{
					if (promotion.activationTime.CompareTo(finish) <= 0 && promotion.finishTime.CompareTo(finish) > 0)
					{
						finish = promotion.finishTime;
					}
				}
				ElapsedTime = finish.Subtract(RealDateTime.UtcNow);
			}
		}
		
		public void SubscribeForUpdates()
		{
			Promotions.DataService.SubscribeForPromotionActivated(AddPromotion);
		}
		
		public void Dispose()
		{
			Promotions.DataService.UnsubscribeForPromotionActivated(AddPromotion);
		}
		
		private void AddPromotion(PromotionData data)
		{
			var duration = Promotions.ConfigService.GetDurationMinutes(data.id);
			// The activation time is stored as ticks, and the duration is taken from Promotions
			// config in minutes.
			var activationTime = new DateTime(data.activationTime);
			var finishTime = activationTime.AddMinutes(duration);
			// Promotions that have already finished are not kept. Promotions that have not started
			// yet are kept and only count once their activation time arrives.
			if (finishTime.CompareTo(RealDateTime.UtcNow) > 0)
			{
				var promotion = new SelfiePromotion(data.id, activationTime, finishTime);
				promotions.Add(promotion);
			}
		}
		
		private List<SelfiePromotion> promotions;
		public class SelfiePromotion
		{
			public int id;
			public DateTime activationTime;
			public DateTime finishTime;
			public SelfiePromotion(int id, DateTime activationTime, DateTime finishTime)
			{
				this.id = id;
				this.activationTime = activationTime;
				this.finishTime = finishTime;
			}
		}
	}
}
