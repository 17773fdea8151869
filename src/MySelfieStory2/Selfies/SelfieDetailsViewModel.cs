/*
 * Top-level view model for a selfie's details screen. The constructor builds the image sprite from
 * config and creates child view models for statistics, performance, features, hashtags, comments
 * and shares. It then loads the current rating and likes count. SubscribeForUpdates hooks this
 * object to likes notifications and then subscribes every child. Dispose disposes the children and
 * then removes its own handler, so the two calls must be paired.
 */
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.RealTime;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Utils;
using System;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieDetailsViewModel
	{
		/// <summary>
		/// The private constructor ensures every instance is tied to a selfie id.
		/// </summary>
		private SelfieDetailsViewModel() {}
		public SelfieDetailsViewModel(string selfieId)
		{
			Id = selfieId;
			var selfieConfig = ConfigService.GetConfig(Id);
			image = new BundleSprite(selfieConfig.ImageId, selfieConfig.LargeImageUrl, selfieConfig.SmallImageUrl);
			statistic = new SelfieStatisticViewModel(Id);
			performance = new SelfiePerformanceViewModel(Id);
			features = new SelfieFeaturesViewModel(Id);
			hashtags = new SelfieDetailsHashtagsViewModel(Id);
			comments = new SelfieDetailsCommentsViewModel(Id);
			shares = new SelfieSharesViewModel(Id);
			
			var data = DataService.GetSelfieData(Id);
			// Because rating and likesCount start at 0, this first load only changes them when the
			// stored values are non-zero. The callbacks are still unassigned at this point.
			RefreshRatingAndLikes(data);
		}
		
		public string Id{get; private set;}
		public BundleSprite Image {get {return image;}}
		
		public Action<int> onRatingUpdated;
		public int Rating
		{
			get
			{
				return rating;
			}
			
			// The setter raises onRatingUpdated only on a real change. Setting 2 while the rating
			// is already 2 raises nothing.
			private set
			{
				if (value != rating)
				{
					rating = value;
					if (onRatingUpdated != null)
						onRatingUpdated(rating);
				}
			}
		}
		
		public Action<int> onLikesCountUpdated;
		public int LikesCount
		{
			get
			{
				return likesCount;
			}
			
			// Like Rating, this setter raises its callback only when the count actually differs.
			private set
			{
				if (value != likesCount)
				{
					likesCount = value;
					if (onLikesCountUpdated != null)
						onLikesCountUpdated(likesCount);
				}
			}
		}
		
		public SelfieStatisticViewModel Statistic => statistic;
		public SelfiePerformanceViewModel Performance => performance;
		public SelfieFeaturesViewModel Features => features;
		public SelfieDetailsHashtagsViewModel Hashtags => hashtags;
		public SelfieDetailsCommentsViewModel Comments => comments;
		public SelfieSharesViewModel Shares => shares;
		
		public void SubscribeForUpdates()
		{
			DataService.SubscribeForSelfieLikesAddedOrUnholded(RefreshRatingAndLikes);
			statistic.SubscribeForUpdates();
			performance.SubscribeForUpdates();
			features.SubscribeForUpdates();
			hashtags.SubscribeForUpdates();
			comments.SubscribeForUpdates();
			shares.SubscribeForUpdates();
		}
		
		public void Dispose()
		{
			statistic.Dispose();
			performance.Dispose();
			features.Dispose();
			hashtags.Dispose();
			comments.Dispose();
			shares.Dispose();
			DataService.UnsubscribeForSelfieLikesAddedOrUnholded(RefreshRatingAndLikes);
		}
		
		public void UnholdLikes()
		{
			DataService.UnholdLikes(Id);
		}
		
		private int rating = 0;
		private int likesCount = 0;
		private SelfiePerformanceViewModel performance;
		private SelfieFeaturesViewModel features;
		
		private BundleSprite image;
		private SelfieDetailsHashtagsViewModel hashtags;
		private SelfieDetailsCommentsViewModel comments;
		private SelfieStatisticViewModel statistic;
		private SelfieSharesViewModel shares;
		
		/// <summary>
		/// This overload matches the likes notification signature. It ignores other selfies and
		/// notifications without holdded, then reloads both values from the full selfie data.
		/// </summary>
		private void RefreshRatingAndLikes(SelfieData.SelfieLikesData likesData, SelfieData data)
		{
			if (data.id != Id || !likesData.holdded)
				return;
			
			RefreshRatingAndLikes(data);
		}
		
		/// <summary>
		/// Shared by the constructor and the notification handler. It reads both values through
		/// DataService rather than from the notification payload.
		/// </summary>
		private void RefreshRatingAndLikes(SelfieData data)
		{
			Rating = DataService.GetRatingForSelfieData(data);
			LikesCount = DataService.GetLikesCountForSelfieData(data);
		}
	}
}
