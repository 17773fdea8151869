/*
 * Builds the display data for notifications from ids, reading config and data services and
 * localized strings. The full view models (photo of you, trend author, trend hashtags) load
 * everything in Refresh, so the same object can be reloaded for another id. The pop-up models
 * derive from PopUpNotificationViewModel and fill Title, Icon and ContentType once, in their
 * constructors. The trend models compute FinishTime from the stored activation time plus the
 * configured duration. Their countdown text and IsFinished are recomputed against
 * RealTime.RealDateTime.UtcNow on every read, so a view can poll them without calling Refresh.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
	using System.Collections.Generic;
	using Localization;
	using Wallet;

	public class PhotoOfYouNotificationViewModel
	{
		/// <summary>
		/// Title and Description are set only here, so Refresh changes just the selfie id and the
		/// photo.
		/// </summary>
		public PhotoOfYouNotificationViewModel(int timeLineId)
		{
			Title = LocalizationManager.GetTranslation("Notification_PhotoOfYou_Title");
			Description = LocalizationManager.GetTranslation("Notification_PhotoOfYou_Description");

			Refresh(timeLineId);
		}

		public string SelfieId { get; private set; }
		public AssetBundles.BundleSprite Photo { get; private set; }
		public string Title { get; private set; }
		public string Description { get; private set; }

		/// <summary>
		/// Goes from timeline id to its photo-of-you config, then to the selfie config, whose image
		/// id and small-image URL make the bundle sprite.
		/// </summary>
		public void Refresh(int timeLineId)
		{
			var timelinePhotosConfig = Timeline.ConfigService.GetTimelinePhotoOfYouConfig(timeLineId);
			SelfieId = timelinePhotosConfig.selfieId;

			var selfieConfig = Selfies.ConfigService.GetConfig(SelfieId);

			Photo = new AssetBundles.BundleSprite(selfieConfig.ImageId, selfieConfig.SmallImageUrl);
		}
	}

	public class TrendAuthorNotificationViewModel
	{
		public TrendAuthorNotificationViewModel(int trendId)
		{
			Refresh(trendId);
		}

		public string Title { get; private set; }
		public string Description { get; private set; }
		public string FameText { get; private set; }
		public string AuthorName { get; private set; }
		public CommentsAuthors.AuthorGender AuthorGender { get; private set; }
		public CommentsAuthors.AuthorId AuthorId { get; private set; }
		public AssetBundles.BundleSprite Avatar { get; private set; }
		public CommentsAuthors.AuthorFame OverrideFame { get; private set; }
		public int DurationMinutes { get; private set; }
		public System.DateTime FinishTime { get; private set; }

		/// <summary>
		/// Whole hours are not wrapped at 24: 1 day 2 h 3 min 4 s left prints as "26:03:04" after
		/// the localized label. Past FinishTime the span is negative, so the parts print with minus
		/// signs.
		/// </summary>
		public string ElapsedTimeText
		{
			get
			{
				var timespan = FinishTime.Subtract(RealTime.RealDateTime.UtcNow);
				var translation = LocalizationManager.GetTranslation("LeftTime_Label");
				return string.Format("{0}: {1:D2}:{2:D2}:{3:D2}", translation, (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
			}
		}

		public bool IsFinished
		{
			// Counts as finished at exactly FinishTime as well as after it.
			get { return FinishTime.CompareTo(RealTime.RealDateTime.UtcNow) <= 0; }
		}

		/// <summary>
		/// Every property is reloaded from the trend's author and config, so a later call with
		/// another id fully replaces the earlier state.
		/// </summary>
		public void Refresh(int trendId)
		{
			AuthorId = AuthorTrends.ConfigService.GetAuthorId(trendId);
			AuthorName = CommentsAuthors.ConfigService.GetAuthorName(AuthorId);
			AuthorGender = CommentsAuthors.ConfigService.GetAuthorGender(AuthorId);
			Avatar = new AssetBundles.BundleSprite(CommentsAuthors.ConfigService.GetAuthorImageId(AuthorId), CommentsAuthors.ConfigService.GetAuthorSmallAvatarPath(AuthorId));
			OverrideFame = AuthorTrends.ConfigService.GetOverrideFame(trendId);
			DurationMinutes = AuthorTrends.ConfigService.GetDurationMinutes(trendId);

			var activateTimeUTCAsLong = AuthorTrends.DataService.GetTrendData(trendId).activationTime;
			// The stored activation time is read as DateTime ticks, and the duration is added as
			// minutes: with 90 minutes, FinishTime is 1.5 hours after activation.
			FinishTime = new System.DateTime(activateTimeUTCAsLong).AddMinutes(DurationMinutes);

			FameText = CommentsAuthors.ConfigService.GetAuthorFameText(OverrideFame);
			var title_format = LocalizationManager.GetTranslation("Notification_TrendAuthor_Title_Format");
			// The format gets the author name as {0} and the fame text for the override fame as
			// {1}.
			Title = string.Format(title_format, AuthorName, FameText);
			Description = LocalizationManager.GetTranslation("Notification_TrendAuthor_Description");
		}
	}

	public class TrendHashtagsNotificationViewModel
	{
		/// <summary>
		/// The id is the hashtag-trend data key, not the trend id. The trend id is read from that
		/// data in Refresh.
		/// </summary>
		public TrendHashtagsNotificationViewModel(int id)
		{
			Refresh(id);
		}

		public string Title { get; private set; }
		public string Description { get; private set; }
		public float ViewsGrowth { get; private set; }
		public int DurationMinutes { get; private set; }
		public List<string> HashtagStrings { get; private set; }
		public System.DateTime FinishTime { get; private set; }

		public string ElapsedTimeText
		{
			get
			{
				var timespan = FinishTime.Subtract(RealTime.RealDateTime.UtcNow);
				var translation = LocalizationManager.GetTranslation("LeftTime_Label");
				return string.Format("{0}: {1:D2}:{2:D2}:{3:D2}", translation, (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
			}
		}

		public bool IsFinished
		{
			get { return FinishTime.CompareTo(RealTime.RealDateTime.UtcNow) <= 0; }
		}

		public void Refresh(int id)
		{
			var trendData = HashtagTrends.DataService.GetTrendData(id);

			var trendId = trendData.trendId;

			// The title term is built from the config trend id, not the data id passed in.
			Title = LocalizationManager.GetTranslation(Terms.Notification_TrendHashtags_Title(trendId));

			// A new list is made on each refresh, so a list obtained earlier keeps the old
			// hashtags.
			HashtagStrings = new List<string>();
			var hashtags = HashtagTrends.ConfigService.GetNecessaryHashtags(trendId);
			foreach (var hashtagId in hashtags)
			{
				HashtagStrings.Add(Hashtags.ConfigService.GetHashtagTitle(hashtagId));
			}

			ViewsGrowth = HashtagTrends.ConfigService.GetViewsGrowthRate(trendId);
			DurationMinutes = HashtagTrends.ConfigService.GetDurationMinutes(trendId);

			FinishTime = new System.DateTime(trendData.activationTime).AddMinutes(DurationMinutes);

			var desc_format = LocalizationManager.GetTranslation("Notification_TrendHashtags_Description_Format");
			// The growth rate is formatted by Utils.ValueFormat.ViewsGrowth before it goes into
			// the description format as {0}.
			Description = string.Format(desc_format, Utils.ValueFormat.ViewsGrowth(ViewsGrowth));
		}
	}

	public class AuthorPopUpNotificationViewModel : PopUpNotificationViewModel
	{
		public AuthorPopUpNotificationViewModel(int authorId)
		{
			// The int is cast straight to the AuthorId enum, so it must be a value that enum
			// defines for the config lookups.
			var id = (CommentsAuthors.AuthorId)authorId;

			var authorName = CommentsAuthors.ConfigService.GetAuthorName(id);
			var title_format = LocalizationManager.GetTranslation("Notification_Author_Title_Format");
			Title = string.Format(title_format, authorName);

			Icon = new AssetBundles.BundleSprite(CommentsAuthors.ConfigService.GetAuthorImageId(id), CommentsAuthors.ConfigService.GetAuthorSmallAvatarPath(id));
			ContentType = ContentTypeId.Author;
		}
	}

	public class BestPhotoPopUpNotificationViewModel : PopUpNotificationViewModel
	{
		public BestPhotoPopUpNotificationViewModel(int featureId)
		{
			Title = LocalizationManager.GetTranslation("Notification_BestPhoto_Title");

			// The feature id is resolved to a selfie through the top-selfies config, and that
			// selfie's small image becomes the icon.
			var selfieId = TopSelfies.ConfigService.GetSelfieId(featureId);
			var selfieConfig = Selfies.ConfigService.GetConfig(selfieId);
			Icon = new AssetBundles.BundleSprite(selfieConfig.ImageId, selfieConfig.SmallImageUrl);
			ContentType = ContentTypeId.BestPhoto;
		}
	}

	public class HashtagPackPopUpNotificationViewModel : PopUpNotificationViewModel
	{
		public HashtagPackPopUpNotificationViewModel(int packId)
		{
			Title = LocalizationManager.GetTranslation("Notification_HashtagPack_Title");

			ContentType = ContentTypeId.HashtagPack;
		}
	}

	public class PhotoOfYouPopUpNotificationViewModel : PopUpNotificationViewModel
	{
		public PhotoOfYouPopUpNotificationViewModel(int timelineId)
		{
			Title = LocalizationManager.GetTranslation("Notification_PhotoOfYou_Title");

			var timelinePhotosConfig = Timeline.ConfigService.GetTimelinePhotoOfYouConfig(timelineId);
			var selfieId = timelinePhotosConfig.selfieId;

			var selfieConfig = Selfies.ConfigService.GetConfig(selfieId);

			Icon = new AssetBundles.BundleSprite(selfieConfig.ImageId, selfieConfig.SmallImageUrl);
			ContentType = ContentTypeId.PhotoOfYou;
		}
	}

	/// <summary>
	/// Setters are protected, so only the derived constructors fill these values. The constructor
	/// is protected, so instances come only from those subclasses.
	/// </summary>
	public abstract class PopUpNotificationViewModel
	{
		public ContentTypeId ContentType { get; protected set; }
		public string Title { get; protected set; }
		public AssetBundles.BundleSprite Icon { get; protected set; }

		protected PopUpNotificationViewModel()
		{
		}
	}

	public class TrendAuthorPopUpNotificationViewModel : PopUpNotificationViewModel
	{
		public TrendAuthorPopUpNotificationViewModel(int trendId)
		{
			// Builds the title the same way as TrendAuthorNotificationViewModel, using the trend's
			// override fame rather than the author's own.
			var authorId = AuthorTrends.ConfigService.GetAuthorId(trendId);

			var authorName = CommentsAuthors.ConfigService.GetAuthorName(authorId);

			var authorFame = AuthorTrends.ConfigService.GetOverrideFame(trendId);
			var fameText = CommentsAuthors.ConfigService.GetAuthorFameText(authorFame);

			var title_format = LocalizationManager.GetTranslation("Notification_TrendAuthor_Title_Format");
			Title = string.Format(title_format, authorName, fameText);

			Icon = new AssetBundles.BundleSprite(CommentsAuthors.ConfigService.GetAuthorImageId(authorId), CommentsAuthors.ConfigService.GetAuthorSmallAvatarPath(authorId));
			ContentType = ContentTypeId.TrendAuthor;
		}
	}

	public class TrendHashtagsPopUpNotificationViewModel : PopUpNotificationViewModel
	{
		public TrendHashtagsPopUpNotificationViewModel(int id)
		{
			// As in the full hashtag model, the id goes through the data service to get the config
			// trend id for the title term.
			var trendData = HashtagTrends.DataService.GetTrendData(id);
			var trendId = trendData.trendId;

			Title = LocalizationManager.GetTranslation(Terms.Notification_TrendHashtags_Title(trendId));

			ContentType = ContentTypeId.TrendHashtags;
		}
	}
}
