/*
 * Tests the store and wallet, privilege cards, magic boxes and fly bonuses. EconomyTests starts
 * the host from a saved game built by Returning and slices its output with After. EconomyRuleTests
 * calls the services in-process, each instance with a fresh MSS_DATA_DIR. It reads balances
 * through Coins and buys through Buy, whose receipt is filled by the onPurchaseFinished handler
 * during BeginBuy. Time moves through EngineLoop.Frame in-process and wait commands in the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.MagicBox;
using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Shop;
using RalmeNex.Shop.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using BoxData = RalmeNex.MySelfieStory2.MagicBox.DataService;
using Cards = RalmeNex.MySelfieStory2.Privilege.ConfigService;
using FlyScenario = RalmeNex.MySelfieStory2.FlyBonuses.ScenarioService;
using Points = RalmeNex.MySelfieStory2.Privilege.DataService;
using Store = RalmeNex.MySelfieStory2.Shop.ConfigService;
using Wallet = RalmeNex.MySelfieStory2.Wallet.DataService;

namespace Tests
{
	/// <summary>
	/// Store and wallet, privilege cards, magic boxes, fly bonuses; then the rules they rest on.
	/// </summary>
	public class EconomyTests
	{
		/// <summary>
		/// A player past the tutorial (two selfies on the timeline, which starts the menu's box and
		/// fly bonuses), with any other saved prefs as key/value pairs.
		/// </summary>
		internal static GameRun Returning(params string[] extra)
		{
			// Both selfies carry publishedTime 0 and appear on the timeline. Extra pairs are added
			// or override keys, and a trailing key without a value is ignored.
			var run = new GameRun();
			var prefs = new JsonObject
			{
				["Selfies"] = "{\"selfieList\":[{\"id\":\"Selfie0001\",\"publishedTime\":0},{\"id\":\"Selfie0002\",\"publishedTime\":0}]}",
				["Timeline"] = "{\"photos\":[{\"id\":1,\"activationTime\":0,\"contentId\":\"Selfie0001\"},{\"id\":2,\"activationTime\":0,\"contentId\":\"Selfie0002\"}],\"photosOfYou\":[]}",
			};
			for (int i = 0; i + 1 < extra.Length; i += 2)
				prefs[extra[i]] = extra[i + 1];
			run.SavePrefs(prefs);
			return run;
		}

		static string After(string output, string command)
		{
			// Returns the output from the first echo of that command to the end. If the command
			// never ran, IndexOf gives -1 and Substring throws.
			return output.Substring(output.IndexOf("> " + command, StringComparison.Ordinal));
		}

		[Fact]
		public void StoreListsPacksAPurchaseStopsUnpaidAndTooFewCoinsOpenTheStore()
		{
			var run = Returning();
			// The pack buy is not paid, so no item_purchased is logged. Buying a promotion without
			// enough coins then opens the store screen.
			string output = run.Run("call WalletController.OnAddCoinsBtn",
				"call StoreWalletShopItemView.ShopItemView.buyButton.onClick.Invoke", "show", "back",
				"call MainMenuViewController.OnPromotionsButton",
				"call PromotionStoreItemView.buyButtonView.buyButton.onClick.Invoke", "show", "quit");
			string store = After(output, "call StoreWalletShopItemView");
			Assert.Contains("actualRewardLabel: <sprite name=coin>100", store);
			Assert.Contains("actualRewardLabel: <sprite name=diamond>50", store);
			Assert.Contains("coinsBalanceLabel: <sprite name=coin>10", store);
			string analytics = run.File("analytics.log");
			Assert.Contains("store_item_click\titem_id=WalletProduct", analytics);
			Assert.DoesNotContain("item_purchased", analytics);
			Assert.Contains("screen: StoreViewController", After(output, "call PromotionStoreItemView"));
			Assert.Contains("wallet_store_opened\tcurrency=<sprite name=coin>\tbalance=20", analytics);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void CardsScreenShowsTheCardThePointsReachAndPacksCarryItsBonus()
		{
			// 25 points is past the Gold threshold of 20 and short of Platinum's 50, so a 100-coin
			// pack shows 110.
			var run = Returning("Privilege", "{\"points\":25,\"rewardedPoints\":0,\"cardNumber\":123456789}");
			string output = run.Run("call WalletController.OnAddCoinsBtn", "show",
				"call StorePrivilegeCardController.OnCurrentCardBtn", "show", "quit");
			// The slice starts at the first show, the store screen opened from the wallet.
			string store = After(output, "show");
			Assert.Contains("baseRewardLabel: <sprite name=coin>100", store);
			Assert.Contains("actualRewardLabel: <sprite name=coin>110", store);
			Assert.Contains("targetLabel: 25 / 50", store);
			Assert.Contains("descriptionLabel: Collect 50 points to get the Platinum card", store);
			string cards = After(output, "call StorePrivilegeCardController");
			Assert.Contains("screen: PrivilegeCardsViewController", cards);
			Assert.Contains("pointsBalanceLabel: Points: 25", cards);
			Assert.Contains("titleLabel: Privilege_YourCard_Label", cards);
			Assert.Contains("lessAdsLabel: 25% fewer ads", cards);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void DailyBoxKeepsItsCooldownVideoStopsWithNoAdAndDiamondsPayTheAward()
		{
			long resetTime = DateTime.UtcNow.Ticks;
			// The daily box's reset time is now; after two seconds of a five-minute period, the
			// timer reads 00:04:xx.
			var run = Returning("MagicBox", "{\"defaultBoxBalance\":50,\"dailyBoxBalance\":300,\"dailyBoxResetTime\":" + resetTime + "}");
			string output = run.Run("wait 2", "show DailyMagicBoxController", "call DailyMagicBoxController.OnOpenBoxBtn",
				"call MagicBoxViewController.freeShopItemView.buyButton.onClick.Invoke", "show",
				"call MagicBoxViewController.unlockShopItemView.buyButton.onClick.Invoke", "show", "show TopPanelController", "quit");
			Assert.Contains("elapsedTimeLabel: 00:04:", After(output, "show DailyMagicBoxController"));
			string video = After(output, "call MagicBoxViewController.freeShopItemView");
			// The slice ends at the next "> call", searched from index 5 to skip its own echo. The
			// diamond price must appear before the paid unlock is pressed.
			Assert.Contains("priceLabel: <sprite name=diamond>5", video.Substring(0, video.IndexOf("> call", 5, StringComparison.Ordinal)));
			string paid = After(output, "call MagicBoxViewController.unlockShopItemView");
			Assert.Contains("closeBtnLabel: MagicBox_Close_Button", paid);
			Assert.Contains("Diamonds: 0", paid);
			string analytics = run.File("analytics.log");
			// Only the paid unlock crafts an award, so exactly one crafted line is logged.
			Assert.Single(analytics.Split('\n'), l => l.StartsWith("item_crafted_from_magic_box"));
			Assert.Contains("item_purchased\titem_id=MagicBox\titem_type=MagicBox\tamount=1\tsource=pinkMagicBox\tcurrency=<sprite name=diamond>\tprice=5", analytics);
			// The saved reset time is unchanged, so paying with diamonds does not restart the free
			// cooldown.
			Assert.Contains("dailyBoxResetTime\\\":" + resetTime, run.File("playerprefs.json"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void FlyBonusAppearsEveryIntervalAndTakingItAppliesTheAward()
		{
			var run = Returning();
			// No bonus after 25 seconds, one by 31 seconds. Taking it and waiting 31 more brings
			// another, whose 25 coins give 10 + 25 = 35.
			string output = run.Run("wait 25", "show FlyBonusView", "wait 6", "show FlyBonusView", "call FlyBonusView.OnBonusBtn",
				"wait 31", "show FlyBonusView", "call FlyBonusView.OnBonusBtn", "show TopPanelController", "quit");
			// The first FlyBonusView dump prints "screen: none" right after its echo.
			Assert.StartsWith("> show FlyBonusView\nscreen: none", After(output, "show FlyBonusView"));
			Assert.Contains("component: FlyBonusView", After(output, "wait 6"));
			Assert.Contains("awardLabel: <sprite name=coin>25", After(output, "wait 31"));
			Assert.Contains("Coins: 35", After(output, "show TopPanelController"));
			Assert.Contains("item_crafted_from_fly_bonus\titem_id=Coins\titem_type=money\tamount=25", run.File("analytics.log"));
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Collection("InProcess")]
	public class EconomyRuleTests
	{
		public EconomyRuleTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("MSS_DATA_DIR", dir);
		}

		static int Coins
		{
			get { return Wallet.GetMoney(WalletMoneyType.Coins).Amount; }
		}

		/// <summary>
		/// BeginBuy must finish the purchase before returning; otherwise the result is still null.
		/// </summary>
		static Receipt Buy(ShopItem item)
		{
			Receipt result = null;
			item.onPurchaseFinished += (i, r) => result = r;
			item.BeginBuy("test");
			return result;
		}

		[Fact]
		public void WalletPaysWhenEnoughReportsTheShortageOtherwiseAndRefundsAFailedApply()
		{
			// Depositing 10 first gives a balance the later purchases can fully spend.
			Wallet.Deposit(new WalletMoney(WalletMoneyType.Coins, 10));
			int coins = Coins, diamonds = Wallet.GetMoney(WalletMoneyType.Diamonds).Amount;

			// A price of coins + 7 leaves a shortage of exactly 7, and nothing is withdrawn.
			Receipt shortage = Buy(new ShopItem(new WalletProduct(new WalletMoney(WalletMoneyType.Diamonds, 3)), new WalletPaymentMethod(new WalletMoney(WalletMoneyType.Coins, coins + 7))));
			Assert.Equal(PurchaseStatus.Failed, shortage.Status);
			Assert.Equal(7, shortage.Shortage.Amount);
			Assert.Equal(coins, Coins);

			// A MagicBoxProduct with null fails to apply, so the receipt is Canceled and the 4
			// coins are refunded.
			Receipt refunded = Buy(new ShopItem(new MagicBoxProduct(null), new WalletPaymentMethod(new WalletMoney(WalletMoneyType.Coins, 4))));
			Assert.Equal(PurchaseStatus.Canceled, refunded.Status);
			Assert.Equal(coins, Coins);

			// A price equal to the balance leaves 0 coins and adds the 3 diamonds.
			Receipt paid = Buy(new ShopItem(new WalletProduct(new WalletMoney(WalletMoneyType.Diamonds, 3)), new WalletPaymentMethod(new WalletMoney(WalletMoneyType.Coins, coins))));
			Assert.Equal(PurchaseStatus.OK, paid.Status);
			Assert.Equal(0, Coins);
			Assert.Equal(diamonds + 3, Wallet.GetMoney(WalletMoneyType.Diamonds).Amount);
		}

		[Fact]
		public void StoreRecommendsTheCheapestPackCoveringTheShortfallElseTheLargest()
		{
			var store = new StoreViewModel();
			try
			{
				// A shortfall of 90 picks coins_100 and one of 200 picks coins_500. A shortfall of
				// 5000, beyond every pack, falls back to the largest pack, coins_500.
				Assert.Equal("coins_100", store.GetSuitableShopItem(new WalletMoney(WalletMoneyType.Coins, Coins + 90)).ProductId);
				Assert.Equal("coins_500", store.GetSuitableShopItem(new WalletMoney(WalletMoneyType.Coins, Coins + 200)).ProductId);
				Assert.Equal("coins_500", store.GetSuitableShopItem(new WalletMoney(WalletMoneyType.Coins, Coins + 5000)).ProductId);
				Assert.Equal("diamonds_10", store.GetSuitableShopItem(new WalletMoney(WalletMoneyType.Diamonds, 1)).ProductId);
			}
			finally
			{
				store.Dispose();
			}
		}

		[Fact]
		public void CardTierFollowsPointThresholdsAndGivesItsPackBonus()
		{
			// Thresholds: below 10 no card, 10 to 19 Pink, 20 Gold, 99 Platinum, 100000 Diamond;
			// Diamond has no higher card. Pack bonuses: None keeps 100, Gold makes 100 into 110,
			// Diamond makes 50 into 65.
			Assert.Equal(CardType.None, Cards.GetCurrentCard(9));
			Assert.Equal(CardType.Pink, Cards.GetCurrentCard(10));
			Assert.Equal(CardType.Pink, Cards.GetCurrentCard(19));
			Assert.Equal(CardType.Gold, Cards.GetCurrentCard(20));
			Assert.Equal(CardType.Platinum, Cards.GetCurrentCard(99));
			Assert.Equal(CardType.Diamond, Cards.GetCurrentCard(100000));
			Assert.Equal(CardType.Diamond, Cards.GetNextCard(CardType.Diamond));
			Assert.Equal(100, Cards.GetWalletStoreItemAward(CardType.None, new WalletMoney(WalletMoneyType.Coins, 100)).Amount);
			Assert.Equal(110, Cards.GetWalletStoreItemAward(CardType.Gold, new WalletMoney(WalletMoneyType.Coins, 100)).Amount);
			Assert.Equal(65, Cards.GetWalletStoreItemAward(CardType.Diamond, new WalletMoney(WalletMoneyType.Diamonds, 50)).Amount);
		}

		[Fact]
		public void PaidPackDepositsItsRewardAddsPointsAndRaisesTheCard()
		{
			// IAP must be initialised with the store's items before the pack view model is made.
			IAPService.Instance.Init(Store.GetIAPShopItems());
			var pack = new StoreWalletShopItemViewModel("diamonds_10");
			int diamonds = Wallet.GetMoney(WalletMoneyType.Diamonds).Amount, points = Points.TotalPoints;

			// Without TestPaysPurchases the purchase fails and no diamonds are added.
			Assert.Equal(PurchaseStatus.Failed, Buy(pack.ShopItem).Status);
			Assert.Equal(diamonds, Wallet.GetMoney(WalletMoneyType.Diamonds).Amount);

			int reward = pack.ActualReward.Amount;
			string log = Path.Combine(Application.persistentDataPath, "analytics.log");
			// The flag is reset in finally so later tests see unpaid purchases again.
			StandardPurchasingModule.TestPaysPurchases = true;
			try
			{
				Assert.Equal(PurchaseStatus.OK, Buy(pack.ShopItem).Status);
			}
			finally
			{
				StandardPurchasingModule.TestPaysPurchases = false;
				pack.Dispose();
			}
			Assert.Equal(diamonds + reward, Wallet.GetMoney(WalletMoneyType.Diamonds).Amount);
			// Each paid pack adds 20 points, and the current card follows the threshold table for
			// the new total.
			Assert.Equal(points + 20, Points.TotalPoints);
			Assert.Equal(Cards.GetCurrentCard(points + 20), CardService.CurrentCard);
			Assert.NotEqual(CardType.None, CardService.CurrentCard);
			// The new card changed the pack's product; the purchase is logged with the one applied.
			Assert.Contains("item_purchased\titem_id=WalletProduct\titem_type=Wallet\tamount=" + reward + "\t", File.ReadAllText(log));
		}

		[Fact]
		public void AwardsAreDrawnByWeightFromWhatIsUnlocked()
		{
			// A fixed seed makes the counts below repeatable.
			UnityEngine.Random.InitState(1);
			// With argument 0, all 300 draws give award 1. With 2, 600 draws give seven distinct
			// ids, with 1 the most common.
			var flyIds = Enumerable.Range(0, 300).Select(i => FlyScenario.GetAwardId(0)).Distinct().ToList();
			Assert.Equal(new List<int> { 1 }, flyIds);
			var unlocked = Enumerable.Range(0, 600).Select(i => FlyScenario.GetAwardId(2)).GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count());
			Assert.Equal(7, unlocked.Count);
			Assert.Equal(1, unlocked.OrderByDescending(p => p.Value).First().Key);

			// A box favours the award whose price weight is nearest its balance; a booster award
			// only comes when that booster is available.
			foreach (int balance in new[] { 10, 50 })
			{
				// Applying the difference sets the daily balance to exactly 10, then 50.
				BoxData.ApplyDailyBoxBalance(balance - BoxData.DailyBoxBalance);
				var drawn = Enumerable.Range(0, 400).Select(i => AwardScenarioService.GetAwardForDailyBox(new List<BallType>()).PriceWeight).ToList();
				// At balance 10 the most common price weight is 10, and at 50 it is 50.
				Assert.Equal(balance, drawn.GroupBy(w => w).OrderByDescending(g => g.Count()).First().Key);
				Assert.DoesNotContain(40, drawn);
			}
			Assert.Contains(40, Enumerable.Range(0, 400).Select(i => AwardScenarioService.GetAwardForDailyBox(new List<BallType> { BallType.MegaLike }).PriceWeight));

			var box = new DailyMagicBoxViewModel();
			box.RefreshAward();
			int before = BoxData.DailyBoxBalance;
			box.RegisterAward();
			// Registering adds 50 and takes away the award's weight: a balance of 50 with a
			// weight-10 award becomes 90.
			Assert.Equal(before + 50 - box.Award.PriceWeight, BoxData.DailyBoxBalance);
		}

		[Fact]
		public void DailyBoxIsFreeAgainOnlyAfterItsPeriod()
		{
			var box = new DailyMagicBoxViewModel();
			// Resetting starts a five-minute period. After 290 seconds, 9 or 10 seconds remain
			// depending on rounding; 11 more seconds make the box free again.
			BoxData.ResetDailyBox();
			Assert.False(box.IsFreeItemAvailable);
			Assert.Equal("00:05:00", box.ElapsedTimeText);

			EngineLoop.Frame(290f);
			box.RefreshFreeItemState();
			Assert.False(box.IsFreeItemAvailable);
			Assert.Matches("00:00:(09|10)", box.ElapsedTimeText);

			EngineLoop.Frame(11f);
			box.RefreshFreeItemState();
			Assert.True(box.IsFreeItemAvailable);
		}
	}
}
