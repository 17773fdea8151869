/*
 * Implements the "new" feature, which is active from the selfie's publish time for a configured
 * number of minutes. Its state is recomputed from the clock whenever UpdateValues runs.
 */
using RalmeNex.Localization;
using RalmeNex.RealTime;
using System;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieNewFeatureViewModel : SelfieFeatureViewModel
	{
		public SelfieNewFeatureViewModel(string selfieId)
		{
			Title = LocalizationManager.GetTranslation("Selfie_Feature_New_Title");
			Refresh(selfieId);
		}
		
		public override void Refresh(string selfieId)
		{
			SelfieId = selfieId;
			
			var selfieData = DataService.GetSelfieData(SelfieId);
			// Without selfie data, FinishTime is the earliest DateTime, so the feature is never
			// active.
			if (selfieData != null)
			{
				var publishTime = selfieData != null ? DataService.GetPublishTimeForSelfieData(selfieData) : DateTime.MaxValue;
				// For example, a selfie published at 12:00 with a configured duration of 60 gives
				// a finish time of 13:00.
				FinishTime = publishTime.AddMinutes(ConfigService.GetDurationForNewFeature(SelfieId));
			}
			else
			{
				FinishTime = DateTime.MinValue;
			}
			UpdateValues();
		}
		
		public override void UpdateValues()
		{
			IsActive = FinishTime.CompareTo(RealDateTime.UtcNow) > 0;
			// Unlike the other features, this is updated even when inactive, so it turns negative
			// once FinishTime has passed.
			ElapsedTime = FinishTime - RealDateTime.UtcNow;
		}
		
		public DateTime FinishTime{get; private set;}
	}
}
