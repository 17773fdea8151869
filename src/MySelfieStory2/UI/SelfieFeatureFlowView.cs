using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.TimeUtils;
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// The selfie's running boosts (new, top, promoted, trend) as chips with their time left. It
	/// ticks the features every second, which is what makes them expire.
	/// </summary>
	public class SelfieFeatureFlowView : RectObject
	{
		public Action<RectTransform> onContentViewUpdated;

		public SubstrateLabelView newFeatureView;
		public SubstrateLabelView topFeatureView;
		public SubstrateLabelView promoFeatureView;
		public SubstrateLabelView trendFeatureView;
		public FlowLayout layout = new FlowLayout();

		private SelfieFeaturesViewModel ViewModel { get; set; }

		/// <summary>
		/// Must be paired with Terminate, or the ticker keeps a handler.
		/// </summary>
		public void Init(SelfieFeaturesViewModel viewModel)
		{
			if (ViewModel != null)
			{
				Terminate();
			}

			ViewModel = viewModel;
			ViewModel.Update();
			UpdateViews();

			ViewModel.onFeaturesStateUpdated += UpdateViews;
			TimeTicker.SubscribeForSecondsTick(OnSecondTick);
		}

		public void Terminate()
		{
			TimeTicker.UnsubscribeForSecondsTick(OnSecondTick);
			if (ViewModel != null)
			{
				ViewModel.onFeaturesStateUpdated -= UpdateViews;
			}
			ViewModel = null;
		}

		/// <summary>
		/// A state change inside Update relays out at once through onFeaturesStateUpdated; the
		/// redraw here then refreshes the times.
		/// </summary>
		private void OnSecondTick()
		{
			ViewModel.Update();
			UpdateViews();
		}

		private void UpdateViews()
		{
			var rects = new List<RectTransform>();
			UpdateFeatureView(newFeatureView, ViewModel.NewFeature, rects);
			UpdateFeatureView(topFeatureView, ViewModel.TopFeature, rects);
			UpdateFeatureView(promoFeatureView, ViewModel.PromotedFeature, rects);
			UpdateFeatureView(trendFeatureView, ViewModel.TrendFeature, rects);

			layout.LayoutViews(RectTransform, rects);

			if (onContentViewUpdated != null)
			{
				onContentViewUpdated(RectTransform);
			}
		}

		/// <summary>
		/// Active features show their title and the time left, e.g. "New 00:29:59".
		/// </summary>
		private void UpdateFeatureView(SubstrateLabelView view, SelfieFeatureViewModel feature, List<RectTransform> activeViews)
		{
			view.gameObject.SetActive(feature.IsActive);
			if (!feature.IsActive)
			{
				return;
			}

			TimeSpan timeLeft = feature.ElapsedTime;
			view.SetLabelText(string.Format("{0} {1:D2}:{2:D2}:{3:D2}", feature.Title, (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds));
			activeViews.Add(view.RectTransform);
		}
	}
}
