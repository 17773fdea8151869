/*
 * Presents one selfie as a list entry: image, rating and likes count, plus child models for
 * features, hashtags, comments, shares and performance. The constructor builds the children and
 * then calls Refresh, which reloads this object's fields and refreshes each child for the same id.
 * SubscribeForUpdates hooks this object and every child to their data sources, and Dispose undoes
 * those subscriptions and releases the image.
 */
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2;

namespace RalmeNex.MySelfieStory2 {
	public class SelfieListItemViewModel {
		#region Properties
		public string Id { get; private set;}
		public BundleSprite Image { get; private set; }

		public System.Action<int> onRatingUpdated;
		private int rating;
		/// <summary>
		/// The setter raises onRatingUpdated only when the value changes, so assigning the current
		/// value, including the initial 0, notifies nobody.
		/// </summary>
		public int Rating { 
			get {
				return rating;
			}
			private set {
				if (value != rating) {
					rating = value;
					if (onRatingUpdated != null) {
						onRatingUpdated.Invoke (rating);
					}
				}
			}
		}

		public System.Action<int> onLikesCountUpdated;
		private int likesCount;
		/// <summary>
		/// Same change-only notification as Rating, through onLikesCountUpdated.
		/// </summary>
		public int LikesCount { 
			get {
				return likesCount;
			}
			private set {
				if (value != likesCount) {
					likesCount = value;
					if (onLikesCountUpdated != null) {
						onLikesCountUpdated.Invoke (likesCount);
					}
				}
			}
		}

		public SelfieFeaturesViewModel Features { get; private set; }

		public SelfieListItemHashtagsViewModel Hashtags { get; private set;}

		public SelfieListItemCommentsViewModel Comments { get; private set; }

		public SelfieSharesViewModel Shares { get; private set;}

		public SelfiePerformanceViewModel Performance { get; private set; }
		#endregion

		#region Constructor
		private SelfieListItemViewModel() {
		}

		/// <summary>
		/// The children are created before Refresh because Refresh calls Refresh on each of them.
		/// </summary>
		public SelfieListItemViewModel (string selfieId) {
			Features = new SelfieFeaturesViewModel(selfieId);
			Hashtags = new SelfieListItemHashtagsViewModel (selfieId);
			Comments = new SelfieListItemCommentsViewModel (selfieId);
			Shares = new SelfieSharesViewModel (selfieId);
			Performance = new SelfiePerformanceViewModel (selfieId);
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			if (selfieId != Id) {
				if (Image != null) {
					Image.Dispose ();
				}
				this.Id = selfieId;
				SelfieConfig config = ConfigService.GetConfig (Id);
				// Passes both the large and the small URL, where the grid item passes only the
				// small one.
				Image = new BundleSprite (config.ImageId, config.LargeImageUrl, config.SmallImageUrl);
			}

			SelfieData data = DataService.GetSelfieData (Id);
			SetFieldsWithData (data);
			Features.Refresh (Id);
			Hashtags.Refresh (Id);
			Comments.Refresh (Id);
			Shares.Refresh (Id);
			Performance.Refresh (Id);
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			DataService.SubscribeForDataChanged (SetFieldsWithData);
			Performance.SubscribeForUpdates ();
			Features.SubscribeForUpdates ();
			Hashtags.SubscribeForUpdates ();
			Comments.SubscribeForUpdates ();
			Shares.SubscribeForUpdates ();
		}
		#endregion

		#region Disposing
		public void Dispose() {
			Performance.Dispose ();
			Image.Dispose ();
			Shares.Dispose ();
			Comments.Dispose ();
			Hashtags.Dispose ();
			Features.Dispose ();
			DataService.UnsubscribeForDataChanged (SetFieldsWithData);
		}
		#endregion

		/// <summary>
		/// Data-changed events can carry any selfie's data; only data whose id matches Id updates
		/// Rating and LikesCount.
		/// </summary>
		private void SetFieldsWithData(SelfieData data) {
			if (data.id == Id) {
				Rating = DataService.GetRatingForSelfieData (data);
				LikesCount = DataService.GetLikesCountForSelfieData (data);
			}
		}
	}
}
