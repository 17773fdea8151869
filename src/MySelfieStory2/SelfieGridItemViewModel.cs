/*
 * Wraps one selfie for a grid cell: its image, its rating and a performance child model, all
 * loaded by Refresh. SubscribeForUpdates only forwards to the performance child, so the rating
 * changes only when Refresh runs again.
 */
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2;

namespace RalmeNex.MySelfieStory2 {
	public class SelfieGridItemViewModel {
		#region Properties
		public string Id { get; private set;}
		public BundleSprite Image { get; private set; }
		public int Rating { get; private set; }
		public SelfiePerformanceViewModel Performance { get; private set; }
		#endregion

		#region Constructor
		private SelfieGridItemViewModel() {
		}

		/// <summary>
		/// Performance must exist before Refresh runs, because Refresh calls Performance.Refresh.
		/// </summary>
		public SelfieGridItemViewModel (string selfieId) {
			this.Performance = new SelfiePerformanceViewModel (selfieId);
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			// The image is rebuilt only when the id changes, and the old sprite is disposed first.
			// Rating and performance are reloaded on every call.
			if (selfieId != Id) {
				if (Image != null) {
					Image.Dispose ();
				}
				this.Id = selfieId;
				SelfieConfig config = ConfigService.GetConfig (Id);
				Image = new BundleSprite (config.ImageId, config.SmallImageUrl, null);
			}

			SelfieData data = DataService.GetSelfieData (Id);
			Rating = DataService.GetRatingForSelfieData (data);
			Performance.Refresh (Id);
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			Performance.SubscribeForUpdates ();
		}
		#endregion

		#region Disposing
		public void Dispose() {
			Performance.Dispose ();
			Image.Dispose ();
		}
		#endregion
	}
}
