/*
 * Implements the "top" feature. It looks up which top the selfie belongs to from TopSelfies
 * config, and is active until that top's activation time plus its configured duration. Refresh
 * resets the finish time to now, so the feature stays inactive unless the top already exists.
 * After SubscribeForUpdates, added top data with the matching id moves the finish time, and the
 * parameterless UpdateValues must then run to update IsActive.
 */
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.Localization;
using RalmeNex.RealTime;
using System;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieTopFeatureViewModel : SelfieFeatureViewModel
	{
		public SelfieTopFeatureViewModel(string selfieId)
		{
			Title = LocalizationManager.GetTranslation("Selfie_Feature_Top_Title");
			Refresh(selfieId);
		}
		
		public override void Refresh(string selfieId)
		{
			SelfieId = selfieId;
			// Setting the finish to now makes the later check fail, leaving the feature inactive
			// when no top data exists.
			finishTime = RealDateTime.UtcNow;
			TopId = TopSelfies.ConfigService.GetTopForSelfie(SelfieId);
			if (TopSelfies.DataService.IsTopExist(TopId))
			{
				UpdateValues(TopSelfies.DataService.GetTopData(TopId));
			}
			UpdateValues();
		}
		
		public override void UpdateValues()
		{
			IsActive = finishTime.CompareTo(RealDateTime.UtcNow) > 0;
			// While the feature is inactive, ElapsedTime keeps its last value.
			if (IsActive)
				ElapsedTime = finishTime.Subtract(RealDateTime.UtcNow);
		}
		
		public int TopId{get; private set;}
		public void SubscribeForUpdates()
		{
			// The method group resolves to the private TopSelfieData overload, not to the
			// parameterless override.
			TopSelfies.DataService.SubscribeForDataAdded(UpdateValues);
		}
		
		public void Dispose()
		{
			TopSelfies.DataService.UnsubscribeForDataAdded(UpdateValues);
		}
		
		private void UpdateValues(TopSelfieData data)
		{
			if (data.id == TopId)
			{
				var activationTime = new DateTime(data.activationTime);
				// For example, a top activated at 09:00 with a configured duration of 120 finishes
				// at 11:00.
				finishTime = activationTime.AddMinutes(TopSelfies.ConfigService.GetDurationMinutes(TopId));
			}
		}
		
		private DateTime finishTime;
	}
}
