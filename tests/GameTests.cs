/*
 * Checks the balls game in two ways. GameTests drive the whole program through GameRun with
 * scripted commands (show, call, wait, touch, back, quit). They seed saved prefs with Published,
 * slice the printed output per command with After, and assert on screen dumps, saved prefs and
 * analytics.log. GameRuleTests build the Game component in this process, queue taps and step
 * EngineLoop frames by hand, then inspect combos, score, multiplier and the sequence of game
 * states. Their constructor points MSS_DATA_DIR at a fresh empty directory and resets
 * Time.timeScale, so no test sees another's saves or a paused clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using RalmeNex.MySelfieStory2.BallsGame;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A selfie's level, pause or give up, play on, boosters; then the rules they rest on.
	/// </summary>
	public class GameTests
	{
		/// <summary>
		/// A player who has published the given selfies (the first one alone: the tutorial opens its
		/// details at the start; others: on the timeline), with other saved prefs as key/value pairs.
		/// </summary>
		static GameRun Published(string[] selfies, params string[] extra)
		{
			var run = new GameRun();
			// Tutorial.Intro is 1, the value the intro leaves saved once it is done, so runs start
			// past the intro.
			var prefs = new JsonObject { ["Tutorial.Intro"] = 1 };
			var items = new List<string>();
			var photos = new List<string>();
			// Each id becomes a Selfies entry published at time 0 and a Timeline photo whose id is
			// its 1-based position: {"Selfie0001","Selfie0002"} gives photos 1 and 2 with those
			// contentIds.
			foreach (string id in selfies)
			{
				items.Add("{\"id\":\"" + id + "\",\"publishedTime\":0}");
				photos.Add("{\"id\":" + (photos.Count + 1) + ",\"activationTime\":0,\"contentId\":\"" + id + "\"}");
			}
			// The built Selfies and Timeline pairs come first and the caller's pairs after, so a
			// caller key such as "Selfies" overwrites the built value while the built Timeline
			// stays.
			extra = new[] { "Selfies", "{\"selfieList\":[" + string.Join(",", items) + "]}",
				"Timeline", "{\"photos\":[" + string.Join(",", photos) + "],\"photosOfYou\":[]}" }.Concat(extra).ToArray();
			// Pairs are read as key then value; a trailing key with no value is skipped because i
			// + 1 must stay below the length.
			for (int i = 0; i + 1 < extra.Length; i += 2)
				prefs[extra[i]] = extra[i + 1];
			// The prefs are saved before any Run, so the first start of the program reads them.
			run.SavePrefs(prefs);
			return run;
		}

		static readonly string[] First = { "Selfie0001" };
		/// <summary>
		/// A wallet with 30 of id 1, the count shown as "Coins:" on the top panel, and 5 of id 2.
		/// </summary>
		const string Coins30 = "{\"moneyList\":[{\"id\":1,\"count\":30},{\"id\":2,\"count\":5}]}";
		/// <summary>
		/// Commands that press the buy button of the play-on offer and of the booster store.
		/// </summary>
		const string BuyPlayOn = "call PlayOnViewController.buyButton.buyButton.onClick.Invoke";
		const string BuyBooster = "call ConsumableViewController.buyButton.buyButton.onClick.Invoke";

		/// <summary>What came back from the n-th (0-based) command that starts so, up to the next command.</summary>
		static string After(string output, string command, int n = 0)
		{
			// Matching is by prefix, so "show" also finds "show TopPanelController"; n counts all
			// such commands. The command must occur at least n + 1 times, or at stays -1 and
			// Substring throws, failing the test.
			int at = -1;
			for (int i = 0; i <= n; i++)
				at = output.IndexOf("> " + command, at + 1, StringComparison.Ordinal);
			// The slice ends where the next command is echoed, or at the end of the output for the
			// last one.
			int end = output.IndexOf("\n> ", at + 1, StringComparison.Ordinal);
			return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
		}

		[Fact]
		public void PlayingTheFirstSelfiesLevelPopsTheChainWinsAndItsDetailsPayTheAward()
		{
			var run = Published(First);
			// The tutorial opens the first selfie's details at start, so the collect-likes button
			// starts its level directly.
			string output = run.Run("show", "call SelfieDetailsViewController.OnCollectLikesButton", "wait 1",
				"show TopPanelGameStateController", "touch 0 0", "wait 1", "show TopPanelGameStateController",
				"wait 2.5", "show", "call SelfieLikesAwardView.OnOkButton", "show TopPanelController", "quit");
			Assert.Contains("screen: SelfieDetailsViewController", After(output, "show"));
			string start = After(output, "show TopPanelGameStateController");
			Assert.Contains("targetScoreLabel: Target: 10", start);
			Assert.Contains("scoreText: 0", start);
			Assert.Contains("stepText: 1<", start);
			// Seven red balls in a row: one tap pops them all, 1+2+...+7.
			string popped = After(output, "show TopPanelGameStateController", 1);
			Assert.Contains("scoreText: 28", popped);
			Assert.Contains("stepText: 0<", popped);
			// Index 3 counts both TopPanelGameStateController shows too, so this is the plain show
			// after the 2.5 s wait.
			string result = After(output, "show", 3);
			Assert.Contains("screen: SelfieDetailsViewController", result);
			Assert.Contains("likesCountLabel: 28", result);
			Assert.Contains("awardLabel: Award: <sprite name=coin>20", result);
			Assert.Contains("Coins: 30", After(output, "show TopPanelController"));
			// The saved result keeps the 28 likes scored against the target of 10.
			Assert.Contains("\"likesCount\":28,\"rating\":2", run.Pref("Selfies"));
			Assert.Contains("level_complete\tlevel_id=Level0001", run.File("analytics.log"));
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>The details count up to a won level's likes; a selfie opened before the count-up
		/// ends shows its own count.</summary>
		[Fact]
		public void ASelfieOpenedWhileTheLikesCountUpRunsShowsItsOwnCount()
		{
			// Replaces the built Selfies list: the first selfie already has one like, a hashtag
			// and a comment; the second has none.
			var run = Published(new[] { "Selfie0001", "Selfie0002" }, "Selfies", "{\"selfieList\":[{\"id\":\"Selfie0001\",\"publishedTime\":0,"
				+ "\"likes\":[{\"likesCount\":10,\"rating\":1}],\"hashtags\":[{\"id\":0}],\"comments\":[{\"authorId\":0,\"commentId\":1}]},"
				+ "{\"id\":\"Selfie0002\",\"publishedTime\":0}]}");
			// The first selfie's level is won and closed, then the second cell is opened 1.5 s
			// later, while the first count-up may still run.
			string output = run.Run("call TimelineItemView.OnSelectBtn", "call SelfieDetailsViewController.OnCollectLikesButton", "wait 1",
				"touch 0 0", "wait 3", "call SelfieLikesAwardView.OnOkButton", "back", "call TimelineItemView#2.OnSelectBtn", "wait 1.5",
				"show SelfieLikesCountView", "quit");
			// The second selfie was never played, so its count must stay 0 and not show the first
			// one's likes.
			Assert.Contains("countLabel: 0", After(output, "show SelfieLikesCountView"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BackOrThePauseButtonPausesTheLevelResumeGoesOnAndGivingUpFailsIt()
		{
			var run = Published(First);
			string output = run.Run("call SelfieDetailsViewController.OnCollectLikesButton", "wait 1",
				"back", "show", "call Time.get_timeScale", "touch 0 0", "wait 1", "show TopPanelGameStateController",
				"call QuitGameViewController.OnResumeBtn", "call Time.get_timeScale",
				"call TopPanelController.OnPauseButton", "call QuitGameViewController.OnQuitBtn", "call Game.get_State",
				"wait 2.5", "show", "call SelfieDetailsViewController.OnCollectLikesButton", "wait 1", "back", "back",
				"call Game.get_State", "quit");
			string paused = After(output, "show");
			Assert.Contains("screen: QuitGameViewController", paused);
			Assert.Contains("titleLabel: Game_Pause_Title", paused);
			Assert.Contains("targetScoreLabel: 0 / 10 likes", paused);
			// The first timeScale read comes while the pause dialog is open; the touch made then
			// scores nothing.
			Assert.Contains("= 0", After(output, "call Time.get_timeScale"));
			Assert.Contains("scoreText: 0", After(output, "show TopPanelGameStateController"));
			Assert.Contains("= 1", After(output, "call Time.get_timeScale", 1));
			Assert.Contains("= Failed", After(output, "call Game.get_State"));
			// Index 2 skips the TopPanelGameStateController show, which also starts with "show".
			Assert.Contains("screen: SelfieDetailsViewController", After(output, "show", 2));
			// Giving up saves an attempt with no likes and rating 0.
			Assert.Contains("\"likesCount\":0,\"rating\":0", run.Pref("Selfies"));
			Assert.Contains("level_quit\tlevel_id=Level0001", run.File("analytics.log"));
			// The next level: back on the pause dialog resumes, whatever the last dialog's choice was.
			Assert.Contains("= Playing", After(output, "call Game.get_State", 1));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void WhenTheStepsRunOutThePlayOnOfferSellsFiveMoreForCoinsAndPlayGoesOn()
		{
			// A single published selfie gets photo id 1, so the plain TimelineItemView cell opens
			// it.
			var run = Published(new[] { "Selfie0002" });
			string output = run.Run("call TimelineItemView.OnSelectBtn", "call SelfieDetailsViewController.OnCollectLikesButton",
				"wait 1", "back", "touch -2.4 0", "wait 1", "show", BuyPlayOn, "show TopPanelController", "call Game.get_State", "quit");
			// Four red balls pop (1+2+3+4) with the only step: short of bronze, one red short of the task.
			string offer = After(output, "show");
			Assert.Contains("screen: PlayOnViewController", offer);
			Assert.Contains("titleLabel: GameOver_Title_Taps", offer);
			Assert.Contains("targetScoreLabel: 10 / 30 likes", offer);
			Assert.Contains("countText: 1", offer);
			// The offer costs 10 coins; the panel then shows 0 coins and 5 steps, the bought
			// extra.
			Assert.Contains("priceLabel: <sprite name=coin>10", offer);
			string panel = After(output, "show TopPanelController");
			Assert.Contains("Coins: 0", panel);
			Assert.Contains("stepText: 5<", panel);
			Assert.Contains("= Playing", After(output, "call Game.get_State"));
			Assert.Contains("item_purchased\titem_id=PlayOn", run.File("analytics.log"));
			Assert.DoesNotContain("Exception", output);

			// Back on the offer buys nothing: the level fails and its result shows.
			output = Published(new[] { "Selfie0002" }).Run("call TimelineItemView.OnSelectBtn", "call SelfieDetailsViewController.OnCollectLikesButton",
				"wait 1", "back", "touch -2.4 0", "wait 1", "back", "call Game.get_State", "wait 2.5", "show", "quit");
			Assert.Contains("= Failed", After(output, "call Game.get_State"));
			Assert.Contains("screen: SelfieDetailsViewController", After(output, "show"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BoostersBoughtBeforeTheLevelSpawnAndTheInGameButtonAddsOneBuyingMoreWhenNoneLeft()
		{
			// The booster and the later refill are bought from the seeded 30 coins: 30 - 10 - 10
			// leaves 10.
			var run = Published(First, "Wallet", Coins30);
			const string Select = "call InGameBoosterController.OnSelectBtn";
			string output = run.Run("call SelfieDetailsViewController.OnLikesButton", "call BoosterController.OnSelectBtn", "show",
				BuyBooster, "show SelfieLikesPanelController", "call SelfieDetailsViewController.OnCollectLikesButton", "wait 1",
				"call BoosterInGamePanelView.Show", "call Time.get_timeScale", Select, "call Time.get_timeScale",
				Select, Select, "show", BuyBooster, "show TopPanelController", "quit");
			string store = After(output, "show");
			Assert.Contains("screen: ConsumableViewController", store);
			Assert.Contains("titleLabel: MegaLike_Product_Title", store);
			Assert.Contains("countLabel: x3", store);
			Assert.Contains("priceLabel: <sprite name=coin>10", store);
			Assert.Contains("countText: 3", After(output, "show SelfieLikesPanelController"));
			// The panel pauses the level while open; a spent booster closes it.
			Assert.Contains("= 0", After(output, "call Time.get_timeScale"));
			Assert.Contains("= 1", After(output, "call Time.get_timeScale", 1));
			// Index 2 skips the SelfieLikesPanelController show. The third in-game select, with no
			// stock left, opens the store.
			Assert.Contains("screen: ConsumableViewController", After(output, "show", 2));
			Assert.Contains("Coins: 10", After(output, "show TopPanelController"));
			// Bought 3, one spent at the start and two with the button; bought 3 more, one spent.
			Assert.Contains("{\"id\":3,\"count\":2,\"selected\":1}", run.Pref("Boosters"));
			string analytics = run.File("analytics.log");
			// One booster is spent at the level start and three in play: two with the button and
			// one from the second purchase. That leaves 6 - 4 = 2, matching the saved count.
			Assert.Equal(1, GameRun.Count(analytics, "booster_spent\tbooster=MegaLike\tlevel_id=Level0001\tduring_game=0"));
			Assert.Equal(3, GameRun.Count(analytics, "booster_spent\tbooster=MegaLike\tlevel_id=Level0001\tduring_game=1"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void TimeGamesCountSecondsThatPauseStopsAndEachPlayOnCostsMoreUntilTheStoreOpensForIt()
		{
			// Selfie0003's level is timed: the panel's stepText shows a mm:ss clock instead of
			// steps.
			var run = Published(new[] { "Selfie0003" });
			const string Clock = "show TopPanelGameStateController";
			string output = run.Run("call TimelineItemView.OnSelectBtn", "call SelfieDetailsViewController.OnCollectLikesButton",
				"wait 1", Clock, "back", "wait 5", Clock, "call QuitGameViewController.OnResumeBtn", "wait 5", Clock,
				"wait 15", "show", BuyPlayOn, Clock, "wait 10.5", "show", BuyPlayOn, "wait 1", "show", "quit");
			// One second in, the clock reads 00:19; five paused seconds leave it there, and five
			// resumed ones take it to 00:14.
			Assert.Contains("stepText: 00:19", After(output, Clock));
			Assert.Contains("stepText: 00:19", After(output, Clock, 1));
			Assert.Contains("stepText: 00:14", After(output, Clock, 2));
			// The three Clock commands also start with "show", so index 3 is the first plain show:
			// the offer after the clock runs out.
			string first = After(output, "show", 3);
			Assert.Contains("titleLabel: GameOver_Title_Seconds", first);
			Assert.Contains("priceLabel: <sprite name=coin>10", first);
			// After the first purchase the clock reads 00:10; the further 10.5 s wait runs it out
			// again.
			Assert.Contains("stepText: 00:10", After(output, Clock, 3));
			string second = After(output, "show", 5);
			Assert.Contains("screen: PlayOnViewController", second);
			Assert.Contains("priceLabel: <sprite name=coin>20", second);
			// Ten coins were spent on the first: the second opens the store for its price.
			string store = After(output, "show", 6);
			Assert.Contains("screen: StoreViewController", store);
			Assert.Contains("coinsBalanceLabel: <sprite name=coin>0", store);
			Assert.Contains("wallet_store_opened\tcurrency=<sprite name=coin>\tbalance=20", run.File("analytics.log"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void ABoosterSlotWithStockTogglesOnlySelectedStockIsSpentAndWithNoneLeftTheSlotOpensTheStore()
		{
			// One booster in stock, not selected. The same run is reused, so prefs and
			// analytics.log carry over between both Run calls.
			var run = Published(First, "Boosters", "{\"boosters\":[{\"id\":3,\"count\":1,\"selected\":0}]}");
			string[] giveUp = { "call SelfieDetailsViewController.OnCollectLikesButton", "wait 1", "back",
				"call QuitGameViewController.OnQuitBtn", "wait 2.5", "call SelfieDetailsViewController.OnLikesButton" };
			// Selecting twice toggles the slot on and off; the level is then given up, and the
			// unselected stock stays at 1.
			string first = run.Run(new[] { "call SelfieDetailsViewController.OnLikesButton", "call BoosterController.OnSelectBtn",
				"show", "call BoosterController.OnSelectBtn" }.Concat(giveUp).Concat(new[] { "quit" }).ToArray());
			Assert.Contains("screen: SelfieDetailsViewController", After(first, "show"));
			Assert.Contains("{\"id\":3,\"count\":1,\"selected\":0}", run.Pref("Boosters"));

			// Selecting once leaves the slot on through the level, which spends the stock. The
			// select after giving up, with none left, opens the store.
			string second = run.Run(new[] { "call SelfieDetailsViewController.OnLikesButton", "call BoosterController.OnSelectBtn" }
				.Concat(giveUp).Concat(new[] { "call BoosterController.OnSelectBtn", "show", "quit" }).ToArray());
			Assert.Contains("screen: ConsumableViewController", After(second, "show"));
			Assert.Contains("{\"id\":3,\"count\":0,\"selected\":1}", run.Pref("Boosters"));
			string analytics = run.File("analytics.log");
			// Over both runs only the second spent a booster.
			Assert.Equal(1, GameRun.Count(analytics, "booster_spent"));
			Assert.Contains("boosters_store_opened\tlevel_id=Level0001\tduring_game=0", analytics);
		}
	}

	/// <summary>The balls game itself, built as the game prefab is, with taps and frames.</summary>
	[Collection("InProcess")]
	public class GameRuleTests
	{
		/// <summary>
		/// Each EngineLoop step advances 1/30 s.
		/// </summary>
		const float Frame = 1f / 30f;

		public GameRuleTests()
		{
			// xUnit makes a new instance for every test, so each test gets its own data directory.
			// The environment variable is process-wide, hence the InProcess collection.
			string dir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("MSS_DATA_DIR", dir);
			// Pause tests leave timeScale at 0; resetting it keeps frames moving here.
			Time.timeScale = 1f;
		}

		/// <summary>A started level; refills fall far below the row of prewarm balls.</summary>
		static Game Start(string levelId, List<Game.GameState> states)
		{
			// The component is added with EngineLoop.BuildingScene set, and the flag is cleared
			// before anything else runs.
			EngineLoop.BuildingScene = true;
			var game = new GameObject("Game").AddComponent<Game>();
			EngineLoop.BuildingScene = false;
			// Refills spawn at y -50, far below the prewarm row at y 0 and the rows added at y 20.
			game.cupController.spawnPoint = new Vector3(0, -50, 0);
			game.Init(levelId);
			// Subscribed before StartGame, so the first recorded state is Playing.
			game.onStateUpdated += g => states.Add(g.State);
			game.StartGame();
			return game;
		}

		static void Tap(Game game, float x, float y)
		{
			Input.Tap(new Vector3(x, y, 0));
			// One frame after queuing the tap lets the game handle it.
			EngineLoop.Frame(Frame);
		}

		static void RunUntil(Func<bool> done)
		{
			// Stops after 3000 frames, 100 s of game time, without failing; the following
			// assertion catches a condition never met.
			for (int i = 0; i < 3000 && !done(); i++)
				EngineLoop.Frame(Frame);
		}

		static void AddRow(Game game, BallColor color, int count, float y)
		{
			// Balls are 0.8 apart from x 0, the same spacing as the prewarm row; six balls span x
			// 0 to 4.
			for (int i = 0; i < count; i++)
				game.cupController.AddBall(game.ballPrefabs.GetPrefab(BallType.Default), color, new Vector3(i * 0.8f, y, 0));
		}

		[Fact]
		public void AChainPopsTouchingSameColouredBallsOutwardEachScoringItsOrderTimesTheMultiplier()
		{
			var game = Start("Level0002", new List<Game.GameState>());
			var popped = new List<(float x, int score)>();
			// Records each popped ball's x and its score, in pop order.
			game.Combo.onComboItemActivated += item => popped.Add((item.ball.transform.position.x, item.score));
			try
			{
				// Row: red at -2.4, -1.6, -0.8, 0; yellow at 0.8, 1.6, 2.4. A tap during a combo is ignored.
				Tap(game, -0.8f, 0);
				Tap(game, 2.4f, 0);
				RunUntil(() => !game.Combo.IsActive);
				// The tapped ball at -0.8 pops first, then its neighbours -1.6 and 0, then -2.4;
				// scores 1..4 make 10.
				Assert.Equal(new[] { -0.8f, -1.6f, 0f, -2.4f }, popped.Select(p => (float)Math.Round(p.x, 1)));
				Assert.Equal(new[] { 1, 2, 3, 4 }, popped.Select(p => p.score));
				Assert.Equal(10, game.Progress.Score);
				Assert.Equal(4, game.Progress.Tasks[0].Count);
				Assert.Equal(3, game.cupController.balls.Count(b => b.ballColor == BallColor.Yellow && b.transform.position.y == 0));

				// Three yellow balls fill the multiplier: it counts from the next combo on.
				game.Progress.PlayOn();
				popped.Clear();
				Tap(game, 0.8f, 0);
				RunUntil(() => !game.Combo.IsActive);
				// The multiplier fills during this combo, so its balls still score 1, 2, 3,
				// raising the score to 16.
				Assert.Equal(new[] { 1, 2, 3 }, popped.Select(p => p.score));
				Assert.Equal(2, game.ScoreMultiplier.Current);
				popped.Clear();
				AddRow(game, BallColor.Green, 2, 20);
				Tap(game, 0, 20);
				RunUntil(() => !game.Combo.IsActive);
				// The next combo doubles each order: 2 and 4 give 6, and 16 + 6 = 22.
				Assert.Equal(new[] { 2, 4 }, popped.Select(p => p.score));
				Assert.Equal(22, game.Progress.Score);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(game.gameObject);
			}
		}

		[Fact]
		public void ARandomInGameBoosterSpendsOneAndAddsOneBall()
		{
			var game = Start("Level0001", new List<Game.GameState>());
			try
			{
				// Adds one MegaLike first, so the stock is at least 1 before the booster is used.
				RalmeNex.MySelfieStory2.Boosters.DataService.AddBooster(BallType.MegaLike, 1);
				int stock = RalmeNex.MySelfieStory2.Boosters.DataService.GetBoosterCount(BallType.MegaLike);
				int balls = game.cupController.BallsCount;
				game.AddBooster();
				Assert.Equal(stock - 1, RalmeNex.MySelfieStory2.Boosters.DataService.GetBoosterCount(BallType.MegaLike));
				Assert.Equal(balls + 1, game.cupController.BallsCount);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(game.gameObject);
			}
		}

		[Fact]
		public void TheCameraFitsTheCupsWidthAndSitsTheCupOnTheViewsBottom()
		{
			var aspect = new GameObject("Game").AddComponent<CupCameraAspect>();
			aspect.cam = new GameObject("Camera").AddComponent<Camera>();
			aspect.cup = new GameObject("Cup").transform;
			aspect.backgroundTransform = (RectTransform)new GameObject("Background").transform;
			aspect.backgroundSpriteRenderer = new GameObject("BackgroundSprite").AddComponent<SpriteRenderer>();
			aspect.cam.aspect = 0.5f;
			aspect.cup.localScale = new Vector3(4.5f, 6f, 1f);
			try
			{
				EngineLoop.Frame(Frame);
				// A cup 4.5 wide on a screen half as wide as high: a view 9 high, whose bottom meets
				// the cup's (3 below its centre).
				Assert.Equal(4.5f, aspect.cam.orthographicSize, 3);
				Assert.Equal(aspect.cam.transform.position.y - 4.5f, aspect.cup.position.y - 3f, 3);
			}
			finally
			{
				foreach (Component c in new Component[] { aspect, aspect.cam, aspect.cup, aspect.backgroundTransform, aspect.backgroundSpriteRenderer })
					UnityEngine.Object.DestroyImmediate(c.gameObject);
			}
		}

		[Fact]
		public void TheLastStepsComboMayStillWinLeftStepsBecomeBonusBallsThatFireBeforeTheWinOtherwisePlayOnIsAsked()
		{
			var states = new List<Game.GameState>();
			var game = Start("Level0001", states);
			try
			{
				// The tap spends the only step: progress fails at once, the game waits for the combo.
				Tap(game, 0, 0);
				Assert.Equal(GameProgress.ProgressState.Failed, game.Progress.State);
				Assert.Equal(Game.GameState.Playing, game.State);
				RunUntil(() => game.State == Game.GameState.Win);
				Assert.Equal(new[] { Game.GameState.Playing, Game.GameState.BonusActiving, Game.GameState.Win }, states);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(game.gameObject);
			}

			states.Clear();
			game = Start("Level0002", states);
			try
			{
				// Four reds pop for 10 of the 30 likes, the same level the play-on test uses, and
				// the only step is gone.
				Tap(game, -2.4f, 0);
				RunUntil(() => game.State != Game.GameState.Playing);
				Assert.Equal(Game.GameState.NeedMoreSteps, game.State);
				game.Progress.PlayOn();
				Assert.Equal(5, game.Progress.Steps);
				// Six more reds: the task and bronze are reached with four steps left.
				AddRow(game, BallColor.Red, 6, 20);
				Tap(game, 0, 20);
				int bonusBalls = -1;
				// Counts the bonus balls when the second BonusActiving state starts, after
				// StepAward has turned the remaining steps to 0.
				game.onStateUpdated += g =>
				{
					if (g.State == Game.GameState.BonusActiving && g.Progress.Steps == 0)
						bonusBalls = g.cupController.balls.Count(b => b.ballType == BallType.MegaLike);
				};
				RunUntil(() => game.State == Game.GameState.Win);
				Assert.Equal(new[] { Game.GameState.Playing, Game.GameState.NeedMoreSteps, Game.GameState.Playing,
					Game.GameState.BonusActiving, Game.GameState.StepAward, Game.GameState.BonusActiving, Game.GameState.Win }, states);
				Assert.Equal(4, bonusBalls);
				Assert.Empty(game.cupController.BonusBalls);
				// At multiplier 1, the first combo's 10 plus 1+...+6 = 21 makes 31, so anything
				// above it came from the fired bonus balls.
				Assert.True(game.Progress.Score > 31);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(game.gameObject);
			}
		}
	}
}
