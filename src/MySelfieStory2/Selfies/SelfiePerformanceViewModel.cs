/*
 * Computes a performance value for one selfie from two inputs: the selfie's own followers growth
 * from its statistic and the profile-wide followers growth. Refresh pulls both from the statistic
 * data service, and after SubscribeForUpdates both arrive as events. Performance raises
 * onPerformanceUpdated only when the computed value changes.
 */
using UnityEngine;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfiePerformanceViewModel {

		#region Properties
		public string SelfieId { get ; private set; }

		public System.Action<float> onPerformanceUpdated;
		private float performance;
		public float Performance {
			get { 
				return this.performance;
			}
			private set {
				if (performance != value) {
					performance = value;
					if (onPerformanceUpdated != null) {
						onPerformanceUpdated.Invoke (performance);
					}
				}
			}
		}

		public string HintText {
			get {
				return LocalizationManager.GetTranslation ("Selfie_Performance_Hint_Text");
			}
		}

		private float selfieFollowersGrowth;
		#endregion

		#region Constructor
		public SelfiePerformanceViewModel(string selfieId) {
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			this.SelfieId = selfieId;
			// The selfie statistic is read first so the stored growth is current when the profile
			// growth handler computes Performance.
			SelfieStatUpdatedHandler (RalmeNex.MySelfieStory2.ProfileStatistic.DataService.GetSelfieStat (SelfieId));
			FollowersGrowthUpdatedHandler (RalmeNex.MySelfieStory2.ProfileStatistic.DataService.FollowersGrowth);
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			RalmeNex.MySelfieStory2.ProfileStatistic.DataService.SubscribeForSelfieStatUpdated (SelfieStatUpdatedHandler);
			RalmeNex.MySelfieStory2.ProfileStatistic.DataService.SubscribeForFollowersGrowthUpdated (FollowersGrowthUpdatedHandler);
		}
		#endregion

		#region Disposing
		public void Dispose() {
			RalmeNex.MySelfieStory2.ProfileStatistic.DataService.UnsubscribeForSelfieStatUpdated (SelfieStatUpdatedHandler);
			RalmeNex.MySelfieStory2.ProfileStatistic.DataService.UnsubscribeForFollowersGrowthUpdated (FollowersGrowthUpdatedHandler);
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Only stores the selfie's growth; Performance is recomputed on the next profile growth
		/// event or Refresh.
		/// </summary>
		private void SelfieStatUpdatedHandler(SelfieStatistic stat) {
			if (stat.selfieId == SelfieId) {
				selfieFollowersGrowth = stat.followersGrowth;
			}
		}

		private void FollowersGrowthUpdatedHandler(float followersGrowth) {
			// Every profile growth update recomputes, with no id filter, using the last stored
			// selfie growth.
			Performance = PerformanceService.GetSelfiePerformance (SelfieId, selfieFollowersGrowth, followersGrowth);
		}
		#endregion
	}
}
