/*
 * Declares the analytics events the game reports. They cover app opens and screen visits, level
 * start, complete, fail and quit, and tutorial steps. They also cover social sign-ups and invites,
 * store openings, clicks and purchases, item rewards and crafting, booster use, content unlocks,
 * ratings, feedback, ad impressions and the like-locker toggles. Each method only receives the
 * event's data, and the implementing class decides how and where it is sent. The interface is
 * internal, so only code in the same assembly can implement or call it.
 */
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.Shop;
using RalmeNex.Social;

namespace RalmeNex.MySelfieStory2.Analytics
{
	internal interface ExternalAnalyticsImplemetation
	{
		void LogAppOpen(int version);
		void LogVisitScreen(string screenName, string screenClass);

		void LogLevelStart(string levelId, int attempts, int currentRating);
		void LogLevelComplete(string levelId, int attempts, int currentRating, int previousRating, int score);
		void LogLevelFail(string levelId, int attempts, int currentRating);
		void LogLevelQuit(string levelId, int attempts, int currentRating);

		void LogTutorialStart();
		void LogTutorialStep(int step);
		void LogTutorialComplete();
		
		void LogPushNotificationEnable();
		
		void LogUserSignup(SocialNetworkType network);
		/// <summary>
		/// senderId has a default of null, so callers may leave it out.
		/// </summary>
		void LogInviteFriend(SocialNetworkType network, string senderId = null);

		void LogWalletStoreOpened(Money reminder);
		void LogHashtagsStoreOpened(string selfieId);
		void LogCommentsStoreOpened(string selfieId);
		void LogSharesStoreOpened(string selfieId);
		void LogPromotionsStoreOpened();
		void LogBoostersStoreOpened(string levelId, bool duringGame);
		void LogPlayOnStoreOpened(string levelId);
		void LogMagicBoxStoreOpened();
		void LogUnlockSelfieStoreOpened(string selfieId);

		/// <summary>
		/// Store clicks and purchases share one argument shape: item id, item type, amount, source
		/// and price.
		/// </summary>
		void LogStoreItemClick(string itemId, string itemType, float amount, string source, Money price);

		void LogIapTransaction();

		void LogItemPurchased(string itemId, string itemType, float amount, string source, Money price);
		void LogItemFriendInviteReward(Money reward);
		void LogItemLevelReward(string levelId, Money reward);
		void LogItemCraftedFromFlyBonus(string itemId, string itemType, float amount);
		void LogItemCraftedFromMagicBox(string itemId, string itemType, float amount);

		void LogBoosterSpent(BallType boosterType, string levelId, bool duringGame);

		void LogSelfieUnlocked(string selfieId, int hoursFromStart);
		void LogSelfiePublished(string selfieId, int hoursFromStart);

		/// <summary>
		/// The unlock, top-selfie and rating events all carry photoCount and photoOfYouCount
		/// alongside their own id or value.
		/// </summary>
		void LogCommentsAuthorUnlocked(int authorId, int photoCount, int photoOfYouCount);
		void LogHashtagsPackUnlocked(int packId, int photoCount, int photoOfYouCount);
		void LogAuthorTrendUnlocked(int trendId, int photoCount, int photoOfYouCount);
		void LogHashtagsTrendUnlocked(int trendId, int photoCount, int photoOfYouCount);

		void LogSelfieTop(string selfieId, int photoCount, int photoOfYouCount);

		void LogRateStars(int stars, int photoCount, int photoOfYouCount);
		void LogSendFeedback(int stars, int photoCount, int photoOfYouCount);

		void LogAcceptForPushNotifications(bool accept);
		
		void LogAdsImpression(string adsType, string network);

		void LogLikeLockerActivated();
		void LogLikeLockerDeactivated();
	}
}
