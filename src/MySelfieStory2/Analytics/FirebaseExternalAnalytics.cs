/*
 * Implements each backend call as one FirebaseAnalytics.LogEvent with a fixed event name. Events
 * that share a layout go through one private builder each: level start, fail and quit share one,
 * store clicks and purchases share one, the crafted-item events share one, and the progress events
 * share one. Progress events put the event's own subject parameter first, then the photo counts.
 * Money arguments become two parameters, "currency" and a named amount, and a null Money gives
 * empty strings for both.
 */
using Firebase.Analytics;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.Shop;
using RalmeNex.Social;

namespace RalmeNex.MySelfieStory2.Analytics
{
	/// <summary>
	/// Sends each game event to Firebase Analytics as one event with snake_case parameters.
	/// Money goes as its currency code and amount text; flags as 0 or 1.
	/// </summary>
	internal class FirebaseExternalAnalytics : ExternalAnalyticsImplemetation
	{
		public void LogAppOpen(int version)
		{
			// The version goes as an integer parameter.
			FirebaseAnalytics.LogEvent("app_open", new Parameter("version", version));
		}

		public void LogVisitScreen(string screenName, string screenClass)
		{
			// Sends the screen name and class under "screen_view".
			FirebaseAnalytics.LogEvent("screen_view", new Parameter("screen_name", screenName), new Parameter("screen_class", screenClass));
		}

		public void LogLevelStart(string levelId, int attempts, int currentRating)
		{
			LogLevel("level_start", levelId, attempts, currentRating);
		}

		public void LogLevelComplete(string levelId, int attempts, int currentRating, int previousRating, int score)
		{
			// Written out in full because it adds previous_rating and score to the three
			// parameters LogLevel sends.
			FirebaseAnalytics.LogEvent("level_complete",
				new Parameter("level_id", levelId),
				new Parameter("attempts", attempts),
				new Parameter("rating", currentRating),
				new Parameter("previous_rating", previousRating),
				new Parameter("score", score));
		}

		public void LogLevelFail(string levelId, int attempts, int currentRating)
		{
			LogLevel("level_fail", levelId, attempts, currentRating);
		}

		public void LogLevelQuit(string levelId, int attempts, int currentRating)
		{
			LogLevel("level_quit", levelId, attempts, currentRating);
		}

		public void LogTutorialStart()
		{
			// The tutorial begin and complete events carry no parameters.
			FirebaseAnalytics.LogEvent("tutorial_begin");
		}

		public void LogTutorialStep(int step)
		{
			// The step is the enum position passed in by ExternalAnalytics.
			FirebaseAnalytics.LogEvent("tutorial_step", new Parameter("step", step));
		}

		public void LogTutorialComplete()
		{
			FirebaseAnalytics.LogEvent("tutorial_complete");
		}

		public void LogPushNotificationEnable()
		{
			FirebaseAnalytics.LogEvent("push_notification_enable");
		}

		public void LogUserSignup(SocialNetworkType network)
		{
			// The network's enum name is the sign-up method. For example, Facebook is sent as
			// "Facebook".
			FirebaseAnalytics.LogEvent("sign_up", new Parameter("method", network.ToString()));
		}

		public void LogInviteFriend(SocialNetworkType network, string senderId = null)
		{
			// A null sender id is sent as an empty string, so the parameter is always present.
			FirebaseAnalytics.LogEvent("invite_friend", new Parameter("network", network.ToString()), new Parameter("sender_id", senderId ?? string.Empty));
		}

		public void LogWalletStoreOpened(Money reminder)
		{
			// The money's currency goes as "currency", and its amount text goes as "balance".
			FirebaseAnalytics.LogEvent("wallet_store_opened", Currency(reminder), Amount("balance", reminder));
		}

		public void LogHashtagsStoreOpened(string selfieId)
		{
			FirebaseAnalytics.LogEvent("hashtags_store_opened", new Parameter("selfie_id", selfieId));
		}

		public void LogCommentsStoreOpened(string selfieId)
		{
			FirebaseAnalytics.LogEvent("comments_store_opened", new Parameter("selfie_id", selfieId));
		}

		public void LogSharesStoreOpened(string selfieId)
		{
			FirebaseAnalytics.LogEvent("shares_store_opened", new Parameter("selfie_id", selfieId));
		}

		public void LogPromotionsStoreOpened()
		{
			FirebaseAnalytics.LogEvent("promotions_store_opened");
		}

		public void LogBoostersStoreOpened(string levelId, bool duringGame)
		{
			// duringGame is sent as 1 or 0.
			FirebaseAnalytics.LogEvent("boosters_store_opened", new Parameter("level_id", levelId), Flag("during_game", duringGame));
		}

		public void LogPlayOnStoreOpened(string levelId)
		{
			FirebaseAnalytics.LogEvent("play_on_store_opened", new Parameter("level_id", levelId));
		}

		public void LogMagicBoxStoreOpened()
		{
			FirebaseAnalytics.LogEvent("magic_box_store_opened");
		}

		public void LogUnlockSelfieStoreOpened(string selfieId)
		{
			FirebaseAnalytics.LogEvent("unlock_selfie_store_opened", new Parameter("selfie_id", selfieId));
		}

		public void LogStoreItemClick(string itemId, string itemType, float amount, string source, Money price)
		{
			// Shares LogItem with item_purchased, so both events carry the same six parameters.
			LogItem("store_item_click", itemId, itemType, amount, source, price);
		}

		public void LogIapTransaction()
		{
			FirebaseAnalytics.LogEvent("iap_transaction");
		}

		public void LogItemPurchased(string itemId, string itemType, float amount, string source, Money price)
		{
			LogItem("item_purchased", itemId, itemType, amount, source, price);
		}

		public void LogItemFriendInviteReward(Money reward)
		{
			FirebaseAnalytics.LogEvent("item_friend_invite_reward", Currency(reward), Amount("amount", reward));
		}

		public void LogItemLevelReward(string levelId, Money reward)
		{
			// The level id comes first, then the reward's currency and amount text.
			FirebaseAnalytics.LogEvent("item_level_reward", new Parameter("level_id", levelId), Currency(reward), Amount("amount", reward));
		}

		public void LogItemCraftedFromFlyBonus(string itemId, string itemType, float amount)
		{
			LogCrafted("item_crafted_from_fly_bonus", itemId, itemType, amount);
		}

		public void LogItemCraftedFromMagicBox(string itemId, string itemType, float amount)
		{
			LogCrafted("item_crafted_from_magic_box", itemId, itemType, amount);
		}

		public void LogBoosterSpent(BallType boosterType, string levelId, bool duringGame)
		{
			// The booster goes by its BallType name.
			FirebaseAnalytics.LogEvent("booster_spent", new Parameter("booster", boosterType.ToString()), new Parameter("level_id", levelId), Flag("during_game", duringGame));
		}

		public void LogSelfieUnlocked(string selfieId, int hoursFromStart)
		{
			FirebaseAnalytics.LogEvent("selfie_unlocked", new Parameter("selfie_id", selfieId), new Parameter("hours_from_start", hoursFromStart));
		}

		public void LogSelfiePublished(string selfieId, int hoursFromStart)
		{
			FirebaseAnalytics.LogEvent("selfie_published", new Parameter("selfie_id", selfieId), new Parameter("hours_from_start", hoursFromStart));
		}

		public void LogCommentsAuthorUnlocked(int authorId, int photoCount, int photoOfYouCount)
		{
			// author_id is the subject parameter, and LogProgress adds the two photo counts.
			LogProgress("comments_author_unlocked", new Parameter("author_id", authorId), photoCount, photoOfYouCount);
		}

		public void LogHashtagsPackUnlocked(int packId, int photoCount, int photoOfYouCount)
		{
			LogProgress("hashtags_pack_unlocked", new Parameter("pack_id", packId), photoCount, photoOfYouCount);
		}

		public void LogAuthorTrendUnlocked(int trendId, int photoCount, int photoOfYouCount)
		{
			LogProgress("author_trend_unlocked", new Parameter("trend_id", trendId), photoCount, photoOfYouCount);
		}

		public void LogHashtagsTrendUnlocked(int trendId, int photoCount, int photoOfYouCount)
		{
			LogProgress("hashtags_trend_unlocked", new Parameter("trend_id", trendId), photoCount, photoOfYouCount);
		}

		public void LogSelfieTop(string selfieId, int photoCount, int photoOfYouCount)
		{
			LogProgress("selfie_top", new Parameter("selfie_id", selfieId), photoCount, photoOfYouCount);
		}

		public void LogRateStars(int stars, int photoCount, int photoOfYouCount)
		{
			LogProgress("rate_stars", new Parameter("stars", stars), photoCount, photoOfYouCount);
		}

		public void LogSendFeedback(int stars, int photoCount, int photoOfYouCount)
		{
			LogProgress("send_feedback", new Parameter("stars", stars), photoCount, photoOfYouCount);
		}

		public void LogAcceptForPushNotifications(bool accept)
		{
			FirebaseAnalytics.LogEvent("accept_push_notifications", Flag("accept", accept));
		}

		public void LogAdsImpression(string adsType, string network)
		{
			FirebaseAnalytics.LogEvent("ads_impression", new Parameter("ads_type", adsType), new Parameter("network", network));
		}

		public void LogLikeLockerActivated()
		{
			FirebaseAnalytics.LogEvent("like_locker_activated");
		}

		public void LogLikeLockerDeactivated()
		{
			FirebaseAnalytics.LogEvent("like_locker_deactivated");
		}

		private static void LogLevel(string name, string levelId, int attempts, int currentRating)
		{
			// Sends level_id, attempts and the current rating under the given event name.
			FirebaseAnalytics.LogEvent(name, new Parameter("level_id", levelId), new Parameter("attempts", attempts), new Parameter("rating", currentRating));
		}

		private static void LogItem(string name, string itemId, string itemType, float amount, string source, Money price)
		{
			// A null source is sent as an empty string. A null price gives empty currency and
			// price parameters.
			FirebaseAnalytics.LogEvent(name,
				new Parameter("item_id", itemId),
				new Parameter("item_type", itemType),
				new Parameter("amount", amount),
				new Parameter("source", source ?? string.Empty),
				Currency(price),
				Amount("price", price));
		}

		private static void LogCrafted(string name, string itemId, string itemType, float amount)
		{
			FirebaseAnalytics.LogEvent(name, new Parameter("item_id", itemId), new Parameter("item_type", itemType), new Parameter("amount", amount));
		}

		/// <summary>
		/// The caller builds the subject, so each progress event names its own id parameter, such
		/// as "stars" or "pack_id".
		/// </summary>
		private static void LogProgress(string name, Parameter subject, int photoCount, int photoOfYouCount)
		{
			FirebaseAnalytics.LogEvent(name, subject, new Parameter("photo_count", photoCount), new Parameter("photo_of_you_count", photoOfYouCount));
		}

		private static Parameter Currency(Money money)
		{
			// A null Money sends an empty currency code.
			return new Parameter("currency", money != null ? money.CurrencyCode : string.Empty);
		}

		private static Parameter Amount(string name, Money money)
		{
			// The amount goes as Money's text form, not as a number. A null Money sends an empty
			// string.
			return new Parameter(name, money != null ? money.AmountText : string.Empty);
		}

		private static Parameter Flag(string name, bool value)
		{
			// true becomes 1 and false becomes 0, sent as a number.
			return new Parameter(name, value ? 1 : 0);
		}
	}
}
