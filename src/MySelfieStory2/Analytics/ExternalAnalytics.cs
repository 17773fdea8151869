/*
 * Forwards each game analytics event to every backend in a fixed list, which holds only the
 * Firebase backend. Each public method captures its arguments in a lambda, and Log runs that
 * lambda once per backend in list order. Store item events first turn an IProduct into an id, a
 * type word and an amount. Tutorial steps are passed on as the enum member's number.
 */
using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.Shop;
using RalmeNex.Social;

namespace RalmeNex.MySelfieStory2.Analytics
{
	/// <summary>
	/// The game's analytics calls. Each goes to every backend in turn.
	/// </summary>
	public static class ExternalAnalytics
	{
		/// <summary>
		/// Built once when the class is first used. Backends are called in list order.
		/// </summary>
		private static readonly List<ExternalAnalyticsImplemetation> implementations = new List<ExternalAnalyticsImplemetation>
		{
			new FirebaseExternalAnalytics()
		};

		#region App

		public static void LogAppOpen(int version)
		{
			Log(a => a.LogAppOpen(version));
		}

		public static void LogUserSignup(SocialNetworkType network)
		{
			Log(a => a.LogUserSignup(network));
		}

		/// <summary>
		/// A missing senderId stays null here. The Firebase backend sends it as an empty string.
		/// </summary>
		public static void LogInviteFriend(SocialNetworkType network, string senderId = null)
		{
			Log(a => a.LogInviteFriend(network, senderId));
		}

		public static void LogPushNotificationEnable()
		{
			Log(a => a.LogPushNotificationEnable());
		}

		public static void LogAcceptForPushNotifications(bool accept)
		{
			Log(a => a.LogAcceptForPushNotifications(accept));
		}

		public static void LogAdsImpression(string adsType, string network)
		{
			Log(a => a.LogAdsImpression(adsType, network));
		}

		#endregion

		#region Levels and tutorial

		public static void LogLevelStart(string levelId, int attempts, int currentRating)
		{
			Log(a => a.LogLevelStart(levelId, attempts, currentRating));
		}

		public static void LogLevelComplete(string levelId, int attempts, int currentRating, int previousRating, int score)
		{
			Log(a => a.LogLevelComplete(levelId, attempts, currentRating, previousRating, score));
		}

		public static void LogLevelFail(string levelId, int attempts, int currentRating)
		{
			Log(a => a.LogLevelFail(levelId, attempts, currentRating));
		}

		public static void LogLevelQuit(string levelId, int attempts, int currentRating)
		{
			Log(a => a.LogLevelQuit(levelId, attempts, currentRating));
		}

		public static void LogBoosterSpent(BallType boosterType, string levelId, bool duringGame)
		{
			Log(a => a.LogBoosterSpent(boosterType, levelId, duringGame));
		}

		public static void LogTutorialStart()
		{
			Log(a => a.LogTutorialStart());
		}

		public static void LogTutorialStep(ETutorialStep step)
		{
			// The enum has no explicit values, so a step's number is its position. For example,
			// TakeShot_Step2 is 0 and MainMenu_Step1 is 9.
			Log(a => a.LogTutorialStep((int)step));
		}

		public static void LogTutorialComplete()
		{
			Log(a => a.LogTutorialComplete());
		}

		#endregion

		#region Stores

		/// <summary>
		/// The money passed here is sent by the Firebase backend as its "balance" amount.
		/// </summary>
		public static void LogWalletStoreOpened(Money reminder)
		{
			Log(a => a.LogWalletStoreOpened(reminder));
		}

		public static void LogHashtagsStoreOpened(string selfieId)
		{
			Log(a => a.LogHashtagsStoreOpened(selfieId));
		}

		public static void LogCommentsStoreOpened(string selfieId)
		{
			Log(a => a.LogCommentsStoreOpened(selfieId));
		}

		public static void LogSharesStoreOpened(string selfieId)
		{
			Log(a => a.LogSharesStoreOpened(selfieId));
		}

		public static void LogPromotionsStoreOpened()
		{
			Log(a => a.LogPromotionsStoreOpened());
		}

		public static void LogBoostersStoreOpened(string levelId, bool duringGame)
		{
			Log(a => a.LogBoostersStoreOpened(levelId, duringGame));
		}

		public static void LogPlayOnStoreOpened(string levelId)
		{
			Log(a => a.LogPlayOnStoreOpened(levelId));
		}

		public static void LogMagicBoxStoreOpened()
		{
			Log(a => a.LogMagicBoxStoreOpened());
		}

		public static void LogStoreItemClick(IProduct product, Money price, string source)
		{
			// ItemId, ItemType and ItemAmount run inside the lambda, so they are worked out again
			// for each backend. A null product gives an empty id, an empty type and 0.
			Log(a => a.LogStoreItemClick(ItemId(product), ItemType(product), ItemAmount(product), source, price));
		}

		public static void LogItemPurchased(IProduct product, Money price, string source)
		{
			Log(a => a.LogItemPurchased(ItemId(product), ItemType(product), ItemAmount(product), source, price));
		}

		#endregion

		#region Items

		public static void LogItemFriendInviteReward(Money reward)
		{
			Log(a => a.LogItemFriendInviteReward(reward));
		}

		public static void LogItemLevelReward(string levelId, Money reward)
		{
			Log(a => a.LogItemLevelReward(levelId, reward));
		}

		public static void LogItemCraftedFromFlyBonus(string itemId, string itemType, float amount)
		{
			Log(a => a.LogItemCraftedFromFlyBonus(itemId, itemType, amount));
		}

		public static void LogItemCraftedFromMagicBox(string itemId, string itemType, float amount)
		{
			Log(a => a.LogItemCraftedFromMagicBox(itemId, itemType, amount));
		}

		#endregion

		#region Progress

		public static void LogSelfieUnlocked(string selfieId, int hoursFromStart)
		{
			Log(a => a.LogSelfieUnlocked(selfieId, hoursFromStart));
		}

		public static void LogSelfiePublished(string selfieId, int hoursFromStart)
		{
			Log(a => a.LogSelfiePublished(selfieId, hoursFromStart));
		}

		public static void LogCommentsAuthorUnlocked(int authorId, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogCommentsAuthorUnlocked(authorId, photoCount, photoOfYouCount));
		}

		public static void LogHashtagsPackUnlocked(int packId, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogHashtagsPackUnlocked(packId, photoCount, photoOfYouCount));
		}

		public static void LogAuthorTrendUnlocked(int trendId, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogAuthorTrendUnlocked(trendId, photoCount, photoOfYouCount));
		}

		public static void LogHashtagsTrendUnlocked(int trendId, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogHashtagsTrendUnlocked(trendId, photoCount, photoOfYouCount));
		}

		public static void LogSelfieTop(string selfieId, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogSelfieTop(selfieId, photoCount, photoOfYouCount));
		}

		public static void LogRateStars(int stars, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogRateStars(stars, photoCount, photoOfYouCount));
		}

		public static void LogSendFeedback(int stars, int photoCount, int photoOfYouCount)
		{
			Log(a => a.LogSendFeedback(stars, photoCount, photoOfYouCount));
		}

		public static void LogLikeLockerActivated()
		{
			Log(a => a.LogLikeLockerActivated());
		}

		public static void LogLikeLockerDeactivated()
		{
			Log(a => a.LogLikeLockerDeactivated());
		}

		#endregion

		/// <summary>
		/// Calls the lambda once per backend, in list order.
		/// </summary>
		private static void Log(Action<ExternalAnalyticsImplemetation> log)
		{
			foreach (ExternalAnalyticsImplemetation implementation in implementations)
			{
				log(implementation);
			}
		}

		private static string ItemId(IProduct product)
		{
			// A null product gives an empty id.
			return product != null ? product.Id : string.Empty;
		}

		/// <summary>
		/// The product's class without the "Product" ending, e.g. "Booster" or "Wallet".
		/// </summary>
		private static string ItemType(IProduct product)
		{
			if (product == null)
			{
				return string.Empty;
			}
			// Uses the runtime class name. For example, "BoosterProduct" becomes "Booster", and a
			// name without the ending is kept whole.
			string name = product.GetType().Name;
			return name.EndsWith("Product") ? name.Substring(0, name.Length - "Product".Length) : name;
		}

		/// <summary>
		/// How much the product gives: boosters, money or booster seconds; one of anything else.
		/// </summary>
		private static float ItemAmount(IProduct product)
		{
			// Checked in this order: BoosterProduct, WalletProduct, then FollowerBoosterProduct.
			// The first type test that matches gives the amount.
			if (product is BoosterProduct)
			{
				return (product as BoosterProduct).Count;
			}
			if (product is WalletProduct)
			{
				WalletProduct wallet = product as WalletProduct;
				// A wallet product with no money award counts as 0.
				return wallet.MoneyAward != null ? wallet.MoneyAward.Amount : 0;
			}
			if (product is FollowerBoosterProduct)
			{
				return (product as FollowerBoosterProduct).DurationSeconds;
			}
			// A null product counts as 0, and a product of any other type counts as 1.
			return product == null ? 0 : 1;
		}
	}
}
