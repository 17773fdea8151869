/*
 * Groups the new, top, promoted and trend feature view models of one selfie. It forwards Refresh,
 * subscription, disposal and periodic Update calls to them. It also listens to each feature's
 * active-state callback and raises a single onFeaturesStateUpdated whenever any of them changes.
 * The new feature has no data subscription of its own, so its state only moves when Refresh or
 * Update recompute it from the clock.
 */
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.RealTime;
using System;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieFeaturesViewModel
	{
		public SelfieFeaturesViewModel(string selfieId)
		{
			NewFeature = new SelfieNewFeatureViewModel(selfieId);
			TopFeature = new SelfieTopFeatureViewModel(selfieId);
			PromotedFeature = new SelfiePromoFeatureViewModel(selfieId);
			TrendFeature = new SelfieTrendFeatureViewModel(selfieId);
		}
		
		public SelfieNewFeatureViewModel NewFeature{get; private set;}
		public SelfieTopFeatureViewModel TopFeature{get; private set;}
		public SelfiePromoFeatureViewModel PromotedFeature{get; private set;}
		public SelfieTrendFeatureViewModel TrendFeature{get; private set;}
		
		public void Refresh(string selfieId)
		{
			NewFeature.Refresh(selfieId);
			TopFeature.Refresh(selfieId);
			PromotedFeature.Refresh(selfieId);
			TrendFeature.Refresh(selfieId);
		}
		
		public Action onFeaturesStateUpdated;
		
		public void SubscribeForUpdates()
		{
			TopFeature.SubscribeForUpdates();
			PromotedFeature.SubscribeForUpdates();
			TrendFeature.SubscribeForUpdates();
			
			// The handlers are added with += so other listeners on these delegates are kept, and
			// Dispose removes exactly these handlers with -=.
			NewFeature.onActiveStateUpdated += OnFeatureStateUpdatedHandler;
			TopFeature.onActiveStateUpdated += OnFeatureStateUpdatedHandler;
			PromotedFeature.onActiveStateUpdated += OnFeatureStateUpdatedHandler;
			TrendFeature.onActiveStateUpdated += OnFeatureStateUpdatedHandler;
		}
		
		public void Dispose()
		{
			NewFeature.onActiveStateUpdated -= OnFeatureStateUpdatedHandler;
			TopFeature.onActiveStateUpdated -= OnFeatureStateUpdatedHandler;
			PromotedFeature.onActiveStateUpdated -= OnFeatureStateUpdatedHandler;
			TrendFeature.onActiveStateUpdated -= OnFeatureStateUpdatedHandler;
			TopFeature.Dispose();
			PromotedFeature.Dispose();
			TrendFeature.Dispose();
		}
		
		/// <summary>
		/// This must be called repeatedly, for example each frame or tick. Active states and
		/// remaining times are computed from the clock here and do not change by themselves.
		/// </summary>
		public void Update()
		{
			NewFeature.UpdateValues();
			TopFeature.UpdateValues();
			PromotedFeature.UpdateValues();
			TrendFeature.UpdateValues();
		}
		
		/// <summary>
		/// The new state value is dropped, so listeners must read the individual features to see
		/// which one changed.
		/// </summary>
		private void OnFeatureStateUpdatedHandler(bool isActive)
		{
			if (onFeaturesStateUpdated != null)
				onFeaturesStateUpdated();
		}
	}
}
