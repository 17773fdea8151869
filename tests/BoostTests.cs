/*
 * Tests the story booster, promotions, likes locker and interstitial pacing in two ways.
 * BoostTests writes a saved game into a fresh GameRun and may point the host at a remote config
 * file. It then drives the host with command lines and checks the printed screens, analytics.log
 * and playerprefs.json. BoostRuleTests calls the same services in-process, each test instance with
 * its own MSS_DATA_DIR. It moves time with EngineLoop.Frame or Thread.Sleep, and resets the static
 * AdsStandIn.ReadyAndFinished flag in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using RalmeNex.AdsMediation;
using RalmeNex.MySelfieStory2.Advertisment;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.ProfileActivity;
using RalmeNex.MySelfieStory2.UI;
using RalmeNex.MySelfieStory2.Wallet;
using Wallet = RalmeNex.MySelfieStory2.Wallet.DataService;
using RalmeNex.RealTime;
using RalmeNex.Shop;
using UnityEngine;
using Xunit;
using LockerData = RalmeNex.MySelfieStory2.LikesLocker.DataService;
using LockerScenario = RalmeNex.MySelfieStory2.LikesLocker.ScenarioService;

namespace Tests
{
	/// <summary>
	/// Through the host: story booster, promotions, likes locker, interstitial pacing.
	/// </summary>
	public class BoostTests
	{
		/// <summary>
		/// A player past the tutorial: the timeline's selfies (Selfie0001, Selfie0002, ...) published
		/// a minute ago, each with likes or none; used by other test classes too.
		/// </summary>
		internal static void Player(GameRun run, bool liked, int selfies, params string[] prefs)
		{
			// new string('1', 3) gives "111", three liked selfies; with photoOfYou false every
			// selfie goes on the timeline.
			WritePrefs(run, new string(liked ? '1' : '0', selfies), false, prefs);
		}

		/// <summary>
		/// The player of these jobs: Selfie0001 and Selfie0002 on the timeline and Selfie0004 as the
		/// photo of you; likes holds one flag per selfie, in that order.
		/// </summary>
		static GameRun Player(string likes, params string[] prefs)
		{
			var run = new GameRun();
			// With photoOfYou set, the last flag is the Selfie0004 photo of you: "001" gives
			// unliked Selfie0001 and Selfie0002 on the timeline and a liked Selfie0004.
			WritePrefs(run, likes, true, prefs);
			return run;
		}

		static void WritePrefs(GameRun run, string likes, bool photoOfYou, string[] prefs)
		{
			// One timestamp, a minute in the past, serves as publishedTime, the like's attemptTime
			// and activationTime.
			long ticks = DateTime.UtcNow.AddMinutes(-1).Ticks;
			// For "111" with photoOfYou this yields Selfie0001, Selfie0002, Selfie0004;
			// "Selfie000" + i only gives four-digit ids up to nine selfies.
			var ids = Enumerable.Range(1, likes.Length).Select(i => photoOfYou && i == likes.Length ? "Selfie0004" : "Selfie000" + i).ToList();
			// A '1' flag gets one like record of 10 likes; any other character gets an empty likes
			// array.
			var selfies = ids.Select((id, i) => new
			{
				id,
				publishedTime = ticks,
				likes = likes[i] == '1' ? new object[] { new { likesCount = 10, rating = 1, attemptTime = ticks } } : new object[0],
				hashtags = new object[0],
				comments = new object[0],
				shares = new object[0],
			});
			// Timeline photo ids run 1, 2, ...; the photo of you also gets id 1, but sits in its
			// own list.
			var photos = ids.Select((id, i) => new { id = photoOfYou && i == ids.Count - 1 ? 1 : i + 1, activationTime = ticks, contentId = id }).ToList();
			// Selfies and Timeline are stored as strings holding the game's own JSON. Timeline
			// puts all but the last photo in photos when photoOfYou is set, and only the last one
			// in photosOfYou.
			var values = new JsonObject
			{
				["Tutorial.Intro"] = 1,
				["Selfies"] = JsonSerializer.Serialize(new { selfieList = selfies }),
				["Timeline"] = JsonSerializer.Serialize(new
				{
					photos = photos.Take(ids.Count - (photoOfYou ? 1 : 0)),
					photosOfYou = photos.Skip(ids.Count - (photoOfYou ? 1 : 0)),
				}),
			};
			// Extra prefs come as key/value pairs and may replace Selfies or Timeline; a trailing
			// key without a value is ignored.
			for (int i = 0; i + 1 < prefs.Length; i += 2)
				values[prefs[i]] = prefs[i + 1];
			run.SavePrefs(values);
		}

		static void RemoteConfig(GameRun run, string json)
		{
			// The file only takes effect on later Run calls, because Run copies Env into the child
			// process's environment at start.
			string path = Path.Combine(run.DataDir, "remote.json");
			File.WriteAllText(path, json);
			run.Env["MSS_REMOTE_CONFIG"] = path;
		}

		static string Analytics(GameRun run)
		{
			return run.File("analytics.log");
		}

		[Fact]
		public void StoryButtonStopsAtNoAd()
		{
			var run = Player("111");
			// No ad is made ready in this run, so activating the story ends at the rewarded ad.
			// The story keeps its offer text, no timer appears, and FollowerBoosters is never
			// saved.
			string output = run.Run("call StoryController.OnActivateBtn", "wait 11", "show StoryController", "quit");
			// LastIndexOf picks the dump printed by the final show, after the 11-second wait.
			string story = output.Substring(output.LastIndexOf("component: StoryController"));
			Assert.Contains("descriptionLabel: for 1 hour", story);
			Assert.DoesNotContain("followersGrowthLabel: x2", story);
			Assert.DoesNotContain("elapsedTimeLabel", story);
			Assert.Contains("store_item_click\titem_id=Story", Analytics(run));
			// The trailing \n pins the network field as empty at the end of the logged line.
			Assert.Contains("ads_impression\tads_type=rewarded\tnetwork=\n", Analytics(run));
			Assert.DoesNotContain("FollowerBoosters", run.File("playerprefs.json"));
		}

		[Fact]
		public void PromotionsListWithCoinPricesBadgeAndBuyWithCoins()
		{
			// Currency id 1 holds 30; the first promotion costs 20, leaving the 10 coins checked
			// below.
			var run = Player("111", "Wallet", "{\"moneyList\":[{\"id\":1,\"count\":30},{\"id\":2,\"count\":5}]}");
			RemoteConfig(run, "{\"PromotionsScenario\":{\"promotions\":[{\"promotionId\":1},{\"promotionId\":2}],\"premiumPromotions\":[{\"promotionId\":3}],\"activePromotionsCount\":2,\"unlockSelfieAttentionMinutes\":0}}");
			// Taking a timeline photo and going back reaches the main menu, whose dump shows the
			// promotions badge. The store is then opened and the first promotion bought.
			string output = run.Run("call AddTimelinePhotoView.OnBtnPressed", "back", "show MainMenuViewController",
				"call MainMenuViewController.OnPromotionsButton", "show",
				"call PromotionStoreItemView.buyButtonView.buyButton.onClick.Invoke", "show TopPanelController", "quit");
			Assert.Contains("attentionView: !", output);
			Assert.Contains("screen: PromotionsViewController", output);
			Assert.Contains("descriptionLabel: +50% views for 5 minutes", output);
			Assert.Contains("priceLabel: <sprite name=coin>20", output);
			Assert.Contains("priceLabel: <sprite name=coin>60", output);
			Assert.Contains("Coins: 10", output.Substring(output.LastIndexOf("component: TopPanelController")));
			// The quotes are escaped twice because the promotion data is JSON stored inside a JSON
			// string value.
			Assert.Contains("{\\\"id\\\":1,", run.File("playerprefs.json"));
		}

		[Fact]
		public void LikesLockerBlocksTheCameraUntilTargetsGetLikes()
		{
			var run = Player("001");
			string blocked = run.Run("call AddTimelinePhotoView.OnBtnPressed", "back", "show", "quit");
			// Only the text after the last "> show" echo is checked, so earlier screens cannot
			// match.
			Assert.Contains("screen: LikesLockerViewController", blocked.Substring(blocked.LastIndexOf("> show")));
			var prefs = run.SavedPrefs();
			Assert.Contains("Selfie0001", prefs["LikesLocker"].GetValue<string>());
			Assert.Contains("Selfie0002", prefs["LikesLocker"].GetValue<string>());

			// The targets' levels are played: every selfie now has likes.
			prefs["Selfies"] = prefs["Selfies"].GetValue<string>().Replace("\"likes\":[]", "\"likes\":[{\"likesCount\":5,\"rating\":1,\"attemptTime\":0}]");
			// With every Selfies entry now liked, the next run finds no unliked targets, saves an
			// empty target list and opens the camera.
			run.SavePrefs(prefs);
			string open = run.Run("call AddTimelinePhotoView.OnBtnPressed", "show", "quit");
			Assert.Contains("{\"targetSelfieIds\":[]}", open);
			Assert.Contains("screen: TakeShotViewController", open);
		}

		[Fact]
		public void TimelineTabAttemptsAnInterstitialOnlyPastTheDelay()
		{
			// Both runs get the same input; only the remote config differs.
			string[] input = { "call MainMenuViewController.listViewToggle.set_isOn True", "quit" };
			var waiting = Player("111");
			waiting.Run(input);
			Assert.DoesNotContain("ads_type=interstitial", Analytics(waiting));

			var due = Player("111");
			// The two timeline selfies meet startFromPublishedSelfiesCount 2, and a zero delay
			// lets the tab switch show an interstitial at once.
			RemoteConfig(due, "{\"AdsScenario\":{\"startFromPublishedSelfiesCount\":2,\"displayDelaySeconds\":0}}");
			due.Run(input);
			Assert.Contains("ads_impression\tads_type=interstitial\tnetwork=\n", Analytics(due));
		}
	}

	/// <summary>
	/// The rules the jobs rest on, called in-process.
	/// </summary>
	[Collection("InProcess")]
	public class BoostRuleTests
	{
		/// <summary>
		/// The [Collection("InProcess")] attribute keeps these tests from running in parallel with
		/// others in that collection. This matters because MSS_DATA_DIR and the services' state are
		/// process-wide.
		/// </summary>
		public BoostRuleTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("MSS_DATA_DIR", dir);
		}

		static long Minutes(double minutes)
		{
			// Based on RealDateTime.UtcNow; Minutes(59) is the tick count 59 minutes from now.
			return RealDateTime.UtcNow.Ticks + (long)(minutes * TimeSpan.TicksPerMinute);
		}

		[Fact]
		public void StoryOfferedOnceAnAdIsReadyThenBoostsFollowersGrowthForItsDuration()
		{
			EngineLoop.BuildingScene = true;
			var story = new GameObject("Story").AddComponent<StoryController>();
			EngineLoop.BuildingScene = false;
			try
			{
				story.Init();
				Assert.False(story.availableView.activeSelf);
				// Once ads are ready, ten one-second frames go by before the offer view is
				// expected.
				AdsStandIn.ReadyAndFinished = true;
				for (int i = 0; i < 10; i++)
					EngineLoop.Frame(1f);
				Assert.True(story.availableView.activeSelf);

				story.OnActivateBtn();
				Assert.True(story.activeView.activeSelf);
				Assert.Equal("60:00", story.elapsedTimeLabel.text);
				var growth = new FollowerBoostersActivity().GetPolynomial();
				// The followers-growth factor is 2 inside the hour and 1 after it.
				Assert.Equal(2f, growth.ValueAt(Minutes(59)));
				Assert.Equal(1f, growth.ValueAt(Minutes(61)));

				AdsStandIn.ReadyAndFinished = false;
				// 3601 seconds passes the hour; one more frame runs before the active view is
				// checked.
				EngineLoop.Frame(3601f);
				EngineLoop.Frame(1f);
				Assert.False(story.activeView.activeSelf);
			}
			finally
			{
				AdsStandIn.ReadyAndFinished = false;
				story.Terminate();
				UnityEngine.Object.DestroyImmediate(story.gameObject);
			}
		}

		[Fact]
		public void PromotionSoldForCoinsRunsItsWindowThenLeavesTheStore()
		{
			var store = new PromotionStoreViewModel();
			// A fresh data directory lists promotions 1, 2, 3.
			Assert.Equal(new[] { 1, 2, 3 }, store.Promotions.Select(p => p.PromotionId));
			PromotionViewModel promotion = store.Promotions[0];
			promotion.SubscribeForUpdates();
			Receipt receipt = null;
			promotion.ShopItem.onPurchaseFinished += (item, r) => receipt = r;

			// Withdrawing the whole coin balance leaves 0, so the price of 20 shows up entirely as
			// the shortage.
			Wallet.Withdrawal(Wallet.GetMoney(WalletMoneyType.Coins));
			promotion.ShopItem.BeginBuy("promotions");
			Assert.Equal(PurchaseStatus.Failed, receipt.Status);
			Assert.Equal(20, receipt.Shortage.Amount);
			Assert.Equal(PromotionViewModel.PromotionState.Available, promotion.State);

			// 0 + 30 coins, minus the price of 20, leaves 10.
			Wallet.Deposit(new WalletMoney(WalletMoneyType.Coins, 30));
			promotion.ShopItem.BeginBuy("promotions");
			Assert.Equal(PurchaseStatus.OK, receipt.Status);
			Assert.Equal(10, Wallet.GetMoney(WalletMoneyType.Coins).Amount);
			Assert.Equal(PromotionViewModel.PromotionState.Activated, promotion.State);
			var views = new PromotionsActivity().GetPolynomial();
			// Views are multiplied by 1.5 for five minutes, then return to 1.
			Assert.Equal(1.5f, views.ValueAt(Minutes(4.9)));
			Assert.Equal(1f, views.ValueAt(Minutes(5.1)));
			// An activated promotion is still listed until its window ends.
			Assert.Equal(new[] { 1, 2, 3 }, new PromotionStoreViewModel().Promotions.Select(p => p.PromotionId));

			// 301 seconds passes the five-minute window; RefreshActivatedState moves the state to
			// Finished, and a new store no longer lists id 1.
			EngineLoop.Frame(301f);
			promotion.RefreshActivatedState();
			Assert.Equal(PromotionViewModel.PromotionState.Finished, promotion.State);
			Assert.Equal(new[] { 2, 3 }, new PromotionStoreViewModel().Promotions.Select(p => p.PromotionId));
			promotion.Dispose();
		}

		[Fact]
		public void LockerKeepsItsTargetsUntilAllOfThemGetLikes()
		{
			LockerScenario.UpdateLocker(new List<string>());
			Assert.Empty(LockerData.TargetSelfies);

			var unliked = new List<string> { "A", "B", "C", "D" };
			// From four unliked selfies, three are chosen as targets.
			LockerScenario.UpdateLocker(unliked);
			List<string> targets = LockerData.TargetSelfies;
			Assert.Equal(3, targets.Count);
			Assert.All(targets, id => Assert.Contains(id, unliked));

			// While any target is still unliked, the target list stays unchanged.
			LockerScenario.UpdateLocker(new List<string> { targets[0] });
			Assert.Equal(targets, LockerData.TargetSelfies);

			string spare = unliked.Except(targets).Single();
			// Once every target has likes, the targets are replaced by the selfies still unliked,
			// here the single spare.
			LockerScenario.UpdateLocker(new List<string> { spare });
			Assert.Equal(new[] { spare }, LockerData.TargetSelfies);

			LockerScenario.UpdateLocker(new List<string>());
			Assert.Empty(LockerData.TargetSelfies);
		}

		[Fact]
		public void InterstitialWaitsForSelfiesThenTheDelayStretchedByTheCard()
		{
			// With no card reduction and two published selfies, a fresh impression still blocks
			// the interstitial until the delay passes.
			AdsScenario.SetLessInterstitialAds(0f);
			AdsScenario.SetPublishedSelfiesCount(2);
			AdsScenario.RegisterAdsImpression();
			Assert.False(AdsScenario.IsInterstitialAdsAvailable);

			// A real 5.1-second sleep is past the delay at factor 0. At 0.1 and 1 the stretched
			// delay is longer than that, and fewer than two selfies blocks regardless.
			Thread.Sleep(5100);
			Assert.True(AdsScenario.IsInterstitialAdsAvailable);
			AdsScenario.SetPublishedSelfiesCount(1);
			Assert.False(AdsScenario.IsInterstitialAdsAvailable);
			AdsScenario.SetPublishedSelfiesCount(2);
			AdsScenario.SetLessInterstitialAds(0.1f);
			Assert.False(AdsScenario.IsInterstitialAdsAvailable);
			AdsScenario.SetLessInterstitialAds(1f);
			Assert.False(AdsScenario.IsInterstitialAdsAvailable);

			AdsScenario.SetLessInterstitialAds(0f);
			Assert.True(AdsScenario.IsInterstitialAdsAvailable);
			// A new impression starts the wait again.
			AdsScenario.RegisterAdsImpression();
			Assert.False(AdsScenario.IsInterstitialAdsAvailable);
		}

		[Fact]
		public void AShownInterstitialIsUsedUpAndTheNextCacheLoadsAFreshOne()
		{
			var unit = new FacebookInterstitialAdUnit("interstitial_default");
			AdsStandIn.ReadyAndFinished = true;
			try
			{
				unit.Cache();
				unit.Show(null);
				// Showing uses the cached ad, so the unit is unavailable until Cache runs again.
				Assert.False(unit.IsAvailable);

				unit.Cache();
				AdsShowResult.State? shown = null;
				// Calling Cache inside the show callback makes a fresh ad available once Show
				// returns.
				unit.Show(r => { shown = r.finishState; unit.Cache(); });
				Assert.Equal(AdsShowResult.State.Finished, shown);
				Assert.True(unit.IsAvailable);
			}
			finally
			{
				AdsStandIn.ReadyAndFinished = false;
			}
		}
	}
}
