/*
 * Exposes four statistics of one selfie (views count, views growth, attraction, followers growth)
 * and their formatted texts. Refresh feeds the current statistic through the same handler that
 * SubscribeForUpdates registers for update events, so both paths apply values the same way. Each
 * property raises its own parameterless action only when its value changes, so a view can redraw
 * that field by reading its text property.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Utils;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieStatisticViewModel {

		#region Properties
		public string SelfieId { get ; private set; }

		private int viewsCount;
		/// <summary>
		/// The value starts at 0, so a first statistic with 0 views raises no event.
		/// </summary>
		public int ViewsCount {
			get { 
				return this.viewsCount;
			}
			private set {
				if (viewsCount != value) {
					viewsCount = value;
					if (onViewsCountUpdated != null) {
						onViewsCountUpdated.Invoke ();
					}
				}
			}
		}

		private float viewsGrowth;
		public float ViewsGrowth {
			get { 
				return this.viewsGrowth;
			}
			private set {
				if (viewsGrowth != value) {
					viewsGrowth = value;
					if (onViewsGrowthUpdated != null) {
						onViewsGrowthUpdated.Invoke ();
					}
				}
			}
		}

		private float attraction;
		public float Attraction {
			get { 
				return this.attraction;
			}
			private set {
				if (attraction != value) {
					attraction = value;
					if (onAttractionUpdated != null) {
						onAttractionUpdated.Invoke ();
					}
				}
			}
		}

		private float followersGrowth;
		public float FollowersGrowth {
			get { 
				return this.followersGrowth;
			}
			private set {
				if (followersGrowth != value) {
					followersGrowth = value;
					if (onFollowersGrowthUpdated != null) {
						onFollowersGrowthUpdated.Invoke ();
					}
				}
			}
		}

		#region Actions

		public System.Action onViewsCountUpdated;
		public System.Action onViewsGrowthUpdated;
		public System.Action onAttractionUpdated;
		public System.Action onFollowersGrowthUpdated;
		#endregion

		#region Texts

		/// <summary>
		/// Formatting is left to ValueFormat, and each text is built on every read from the current
		/// value.
		/// </summary>
		public string ViewsCountText {
			get {
				return ValueFormat.ViewsCount (ViewsCount);
			}
		}

		public string ViewsGrowthText {
			get {
				return ValueFormat.ViewsGrowth (ViewsGrowth);
			}
		}

		public string AttractionText {
			get {
				return ValueFormat.AttractionRate (Attraction);
			}
		}

		public string FollowersGrowthText {
			get {
				return ValueFormat.FollowersGrowth (FollowersGrowth);
			}
		}
		#endregion

		#endregion

		#region Constructor
		public SelfieStatisticViewModel(string selfieId) {
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			this.SelfieId = selfieId;
			SelfieStatUpdatedHandler (RalmeNex.MySelfieStory2.ProfileStatistic.DataService.GetSelfieStat (SelfieId));
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			RalmeNex.MySelfieStory2.ProfileStatistic.DataService.SubscribeForSelfieStatUpdated (SelfieStatUpdatedHandler);
		}
		#endregion

		#region Disposing
		public void Dispose() {
			RalmeNex.MySelfieStory2.ProfileStatistic.DataService.UnsubscribeForSelfieStatUpdated (SelfieStatUpdatedHandler);
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Events for other selfies are ignored. viewsAmount is rounded to the nearest int, so
		/// 1234.6 becomes 1235, and Mathf.RoundToInt sends a .5 to the even neighbour. Properties
		/// are set in this order, so a listener of an earlier event still sees the later
		/// properties' old values.
		/// </summary>
		private void SelfieStatUpdatedHandler(SelfieStatistic stat) {
			if (stat.selfieId == SelfieId) {
				this.ViewsCount = Mathf.RoundToInt (stat.viewsAmount);
				this.ViewsGrowth = stat.viewsGrowth;
				this.Attraction = stat.attraction;
				this.FollowersGrowth = stat.followersGrowth;
			}
		}
		#endregion
	}
}
