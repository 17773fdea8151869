/*
 * Checks the selfie screens, purchases, sharing and growth of the game host from outside, and the
 * rules under them in-process. The first class builds a saved game with Player, runs the host
 * through GameRun with input lines, then slices the printed text per command with After and reads
 * saved prefs back with Pref and Ids. The second class calls the selfie data, config and
 * view-model types directly, on a fresh data folder for each test, so it can assert exact
 * polynomial values, hold-and-release counts, layout sizes and prices at fixed times.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.ProfileActivity;
using RalmeNex.Social;
using RalmeNex.UI;
using UnityEngine;
using Xunit;
using SelfieData = RalmeNex.MySelfieStory2.Selfies.SelfieData;
using SelfieConfigs = RalmeNex.MySelfieStory2.Selfies.ConfigService;
using Selfies = RalmeNex.MySelfieStory2.Selfies.DataService;
using SelfieShares = RalmeNex.MySelfieStory2.Selfies.SelfieSharesViewModel;
using SelfieTrend = RalmeNex.MySelfieStory2.Selfies.SelfieTrendFeatureViewModel;

namespace Tests
{
	/// <summary>
	/// Selfie details, buying a hashtag, buying a comment, sharing, profile growth; then the
	/// unlock thresholds they rest on.
	/// </summary>
	public class SelfieTests
	{
		/// <summary>
		/// Player saves a single timeline photo, so this command opens Selfie0001.
		/// </summary>
		const string Open = "call TimelineItemView.OnSelectBtn";

		/// <summary>
		/// A player past the tutorial: Selfie0001 published two minutes ago with a bronze like, the
		/// hashtag #Beach and a comment by CrazyBob; 100 coins.
		/// </summary>
		static GameRun Player(params string[] env)
		{
			var run = new GameRun();
			// Captured once so every ago value shares the same base; ago(120) is now minus 120 ×
			// 10,000,000 ticks.
			long now = DateTime.UtcNow.Ticks;
			Func<int, long> ago = seconds => now - seconds * TimeSpan.TicksPerSecond;
			// An anonymous object is serialized with its property names kept as written, so they
			// must match the keys the game reads.
			var selfie = new
			{
				id = "Selfie0001",
				publishedTime = ago(120),
				likes = new[] { new { likesCount = 10, rating = 1, attemptTime = ago(100) } },
				hashtags = new[] { new { id = 0, publishTime = ago(90) } },
				comments = new[] { new { authorId = 0, commentId = 1, publishTime = ago(80) } },
				shares = new object[0],
			};
			// Selfies, Timeline and Wallet are JSON text stored as string values, the shape
			// SavePrefs expects.
			var prefs = new JsonObject
			{
				["Tutorial.Intro"] = 1,
				["Selfies"] = JsonSerializer.Serialize(new { selfieList = new[] { selfie } }),
				["Timeline"] = JsonSerializer.Serialize(new { photos = new[] { new { id = 1, activationTime = ago(130), contentId = "Selfie0001" } }, photosOfYou = new object[0] }),
				["Wallet"] = "{\"moneyList\":[{\"id\":1,\"count\":100},{\"id\":2,\"count\":5}]}",
			};
			run.SavePrefs(prefs);
			// env is read as key, value pairs, so ("MSS_REMOTE_CONFIG", path) adds one variable; a
			// trailing key without a value is ignored.
			for (int i = 0; i + 1 < env.Length; i += 2)
				run.Env[env[i]] = env[i + 1];
			return run;
		}

		/// <summary>What the host printed for the n-th input line that was this command.</summary>
		static string After(string output, string command, int n = 1)
		{
			// Carriage returns are dropped so the "\n" searches below match whatever line endings
			// the host prints.
			output = output.Replace("\r", "");
			// Counting starts at 1 here: n = 1 finds the first run of the command, n = 2 the
			// second, each search starting just past the previous match.
			int at = -1;
			for (int i = 0; i < n; i++)
				at = output.IndexOf("> " + command + "\n", at + 1, StringComparison.Ordinal);
			// Fails with the command as its message when the n-th run is not in the output.
			Assert.True(at >= 0, command);
			// The slice runs from "> command" up to the next prompt, or to the end of the output
			// when no prompt follows.
			int end = output.IndexOf("\n> ", at + 1, StringComparison.Ordinal);
			return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
		}

		/// <summary>
		/// A pref value is itself JSON text, so it is parsed a second time; a missing key gives
		/// null.
		/// </summary>
		static JsonNode Pref(GameRun run, string key)
		{
			string value = run.Pref(key);
			return value == null ? null : JsonNode.Parse(value);
		}

		static int[] Ids(JsonNode list)
		{
			// Ids are sorted so the save order does not matter, and a null list gives an empty
			// array, which lets callers chain with ?. on prefs that were never saved.
			return list == null ? new int[0] : list.AsArray().Select(x => (int)x["id"]).OrderBy(x => x).ToArray();
		}

		[Fact]
		public void SelfieDetailsShowStatisticsFeaturesAndPanels()
		{
			// After this, "show" runs 1 to 5 are the details, then the likes, hashtags, comments
			// and shares panels; the three statistic shows follow each press of the state button.
			string output = Player().Run(Open, "wait 1", "show",
				"call SelfieStatisticView.OnChangeStateBtn", "show SelfieStatisticView",
				"call SelfieStatisticView.OnChangeStateBtn", "show SelfieStatisticView",
				"call SelfieStatisticView.OnChangeStateBtn", "show SelfieStatisticView",
				"call SelfieDetailsViewController.OnLikesButton", "show",
				"call SelfieDetailsViewController.OnHashtagButton", "show",
				"call SelfieDetailsViewController.OnCommentsButton", "show",
				"call SelfieDetailsViewController.OnSharingButton", "show", "quit");
			string details = After(output, "show");
			Assert.Contains("screen: SelfieDetailsViewController", details);
			Assert.Contains("countLabel: 10", details);
			Assert.Contains("Selfie_Performance_Hint_Text", details);
			// Only the hours and minutes are checked because the seconds depend on how long the
			// run takes: published 2 minutes ago plus the 1 s wait leaves 57 minutes and some
			// seconds of the hour-long new feature.
			Assert.Contains("Selfie_Feature_New_Title 00:57:", details);
			Assert.Contains("Selfie_Feature_Top_Title 00:29:", details);
			Assert.Contains("label: #Beach", details);
			Assert.Contains("commentLabel: Comment_1", details);
			// No panel is open before a feature button is pressed.
			Assert.DoesNotContain("Panel_Title", details);
			// Views growth (new 1 + top 2 + #Beach 1), attraction ((1 + comment 0.1 + its author's
			// trend 0.7) x bronze 0.25) and followers growth, their product.
			Assert.Contains("label: +4/s", After(output, "show SelfieStatisticView", 1));
			Assert.Contains("label: 45%", After(output, "show SelfieStatisticView", 2));
			// 4 views/s × 45% attraction = 1.8 followers/s.
			Assert.Contains("label: +1.8/s", After(output, "show SelfieStatisticView", 3));

			string likes = After(output, "show", 2);
			Assert.Contains("title: Selfie_Likes_Panel_Title", likes);
			Assert.Contains("targetLikesLabel: 40", likes);
			string hashtags = After(output, "show", 3);
			Assert.Contains("title: Selfie_Hashtags_Panel_Title", hashtags);
			Assert.Contains("titleLabel: #Sand", hashtags);
			Assert.Contains("viewsGrowthLabel: +0.5/s", hashtags);
			// Each panel replaces the one before it, so the previous title must be gone.
			Assert.DoesNotContain("Selfie_Likes_Panel_Title", hashtags);
			string comments = After(output, "show", 4);
			Assert.Contains("authorNameLabel: GustiMahoe", comments);
			// The label shows that this author is still locked for the seeded player.
			Assert.Contains("unlockLabel: Unlocks at 60", comments);
			Assert.DoesNotContain("Selfie_Hashtags_Panel_Title", comments);
			string shares = After(output, "show", 5);
			Assert.Contains("title: Selfie_Shares_Panel_Title", shares);
			Assert.Contains("viewsGrowthLabel: <color=#DD4398FF>+50% views", shares);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BuyingAHashtagTakesCoinsSpinsTheRouletteAndAddsViews()
		{
			var run = Player();
			string output = run.Run(Open, "wait 1", "call SelfieStatisticView.OnChangeStateBtn",
				"call SelfieDetailsViewController.OnHashtagButton", "call ShopItemButtonView.buyButton.onClick.Invoke",
				"wait 1", "show", "call HashtagsRouletteController.Stop", "wait 1", "show HashtagsRouletteAwardView",
				"call HashtagsRouletteAwardView.OnOkButton", "wait 2", "show", "show TopPanelController", "quit");
			// The first "show" comes one second after buying, while the roulette still spins.
			string spinning = After(output, "show");
			Assert.Contains("Selfie_Hashtags_Panel_MatchHashtags_Help_Label", spinning);
			Assert.Contains("label: +4/s", spinning);
			// The roulette stops on a random unpublished hashtag of the selfie; its views growth is
			// added to the selfie's 4/s.
			string[] award = After(output, "show HashtagsRouletteAwardView").Split('\n');
			string title = award.First(l => l.Contains("label: #")).Trim();
			// Parsed with the invariant culture so "0.5" reads the same on any machine locale.
			float rate = float.Parse(award.First(l => l.Contains("viewsGrowthLabel: +")).Split('+')[1].Replace("/s", ""), CultureInfo.InvariantCulture);
			// Only these two growth values are accepted for the hashtag the roulette lands on.
			Assert.Contains(rate, new[] { 0.25f, 0.5f });
			string after = After(output, "show", 2);
			Assert.Contains(title, after);
			// "0.##" drops trailing zeros to match the label: 4 + 0.5 prints "+4.5/s", 4 + 0.25
			// prints "+4.25/s".
			Assert.Contains("label: +" + (4 + rate).ToString("0.##", CultureInfo.InvariantCulture) + "/s", after);
			Assert.DoesNotContain("MatchHashtags_Help_Label", after);
			// The bought hashtag took 10 of the 100 coins.
			Assert.Contains("Coins: 90", output);
			// The seeded #Beach plus the bought one.
			Assert.Equal(2, Pref(run, "Selfies")["selfieList"][0]["hashtags"].AsArray().Count);
			Assert.DoesNotContain("Exception", output);

			// Every unlocked hashtag is relevant to the selfie or already on it: the roulette spins
			// the relevant ones alone and still stops on one.
			string remote = Path.Combine(Path.GetTempPath(), "mss-remote-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(remote, "{\"HashtagsScenario\":{\"hashtagPacks\":[{\"id\":1,\"hashtags\":[0,50,44,58,48],\"selfieCountToUnlock\":1}]}}");
			output = Player("MSS_REMOTE_CONFIG", remote).Run(Open, "wait 1", "call SelfieDetailsViewController.OnHashtagButton",
				"call ShopItemButtonView.buyButton.onClick.Invoke", "wait 1", "call HashtagsRouletteController.Stop", "wait 1",
				"show HashtagsRouletteAwardView", "quit");
			// Only checks that the roulette ends on an award instead of finding nothing to stop
			// on.
			Assert.Contains("viewsGrowthLabel: +", After(output, "show HashtagsRouletteAwardView"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BuyingACommentTakesCoinsShowsItAndRaisesAttraction()
		{
			var run = Player();
			// Two presses move the statistic view to its attraction state, which the later "65%"
			// check reads.
			string output = run.Run(Open, "wait 1", "call SelfieStatisticView.OnChangeStateBtn", "call SelfieStatisticView.OnChangeStateBtn",
				"call SelfieDetailsViewController.OnCommentsButton", "show SelfieCommentsPanelController",
				"call ShopItemButtonView.buyButton.onClick.Invoke", "wait 1", "show SelfieCommentAwardView",
				"call SelfieCommentAwardView.OnOkButton", "wait 2", "show",
				"call SelfieDetailsViewController.OnCommentsButton", "show SelfieCommentsPanelController", "show TopPanelController", "quit");
			// CrazyBob's second comment on this selfie: 10 x 1.5.
			Assert.Contains("priceLabel: <sprite name=coin>15", After(output, "show SelfieCommentsPanelController"));
			string award = After(output, "show SelfieCommentAwardView");
			Assert.Contains("authorNameLabel: CrazyBob", award);
			string comment = award.Split('\n').First(l => l.Contains("commentLabel: Comment_")).Trim();
			string after = After(output, "show", 1);
			Assert.Contains(comment, after);
			Assert.Equal(2, after.Split('\n').Count(l => l.Contains("commentLabel:")));
			// (1 + two comments 0.1 + their author's trend 0.7 each) x bronze 0.25.
			Assert.Contains("label: 65%", after);
			// The second comments panel prices CrazyBob's third comment: 10 × 1.5² = 22.5, rounded
			// half to even to 22.
			Assert.Contains("priceLabel: <sprite name=coin>22", After(output, "show SelfieCommentsPanelController", 2));
			// 100 coins minus the 15 paid for the comment.
			Assert.Contains("Coins: 85", After(output, "show TopPanelController"));
			Assert.Equal(2, Pref(run, "Selfies")["selfieList"][0]["comments"].AsArray().Count);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void SharingToASignedInNetworkCountsTheShareAndPaysItsViews()
		{
			// Shared by both runs below; only the signed-in run goes on to publish and wait.
			string[] input = { Open, "wait 1", "call SelfieStatisticView.OnChangeStateBtn",
				"call SelfieDetailsViewController.OnSharingButton", "call SelfieShareDescriptionView.OnShareButton", "wait 1",
				"show SelfieShareAwardView", "call SelfieShareAwardView.OnPublishButton", "wait 2", "show SelfieStatisticView", "quit" };
			// One signed-in network account, passed through MSS_SOCIAL_ACCOUNTS.
			string accounts = Path.Combine(Path.GetTempPath(), "mss-accounts-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(accounts, "{\"facebook\":{\"id\":\"fb1\",\"first_name\":\"Ann\",\"last_name\":\"Lee\",\"friends\":[]}}");
			var signedIn = Player("MSS_SOCIAL_ACCOUNTS", accounts);
			string output = signedIn.Run(input);
			Assert.Contains("facebook repost of selfie0001: Look at my new photo!", output);
			Assert.Contains("viewsGrowthRateLabel: <color=#DD4398FF>+50% views", After(output, "show SelfieShareAwardView"));
			// Views = (features and hashtags 4) × (1 + share 0.5) = 6/s.
			Assert.Contains("label: +6/s", After(output, "show SelfieStatisticView"));
			Assert.Equal(0, (int)Pref(signedIn, "Selfies")["selfieList"][0]["shares"][0]["networkId"]);
			Assert.DoesNotContain("Exception", output);

			var noAccount = Player();
			// Take(7) stops after "show SelfieShareAwardView", so no publish is attempted before
			// the statistic is read.
			output = noAccount.Run(input.Take(7).Append("show SelfieStatisticView").Append("quit").ToArray());
			Assert.DoesNotContain("repost", output);
			// With no signed-in account the award view never opens, no share is saved and views
			// stay at 4/s.
			Assert.Contains("screen: none", After(output, "show SelfieShareAwardView"));
			Assert.Contains("label: +4/s", After(output, "show SelfieStatisticView"));
			Assert.Empty(Pref(noAccount, "Selfies")["selfieList"][0]["shares"].AsArray());
		}

		[Fact]
		public void WithTimeTheProfileGrowsAndUnlocksContent()
		{
			var run = Player();
			// 62 seconds covers the once-a-minute save of the profile statistic.
			string output = run.Run("show TopPanelController", "wait 62", "show TopPanelController", "quit");
			Assert.Contains("followersCountLabel: 2\n", After(output, "show TopPanelController", 1));
			string later = After(output, "show TopPanelController", 2);
			Assert.Contains("followersGrowthLabel: +1.8/s", later);
			int followers = int.Parse(later.Split('\n').First(l => l.Contains("followersCountLabel:")).Split(':')[1]);
			// About 2 + 1.8 × 62 ≈ 113 followers; the range leaves room for timing drift in the
			// run.
			Assert.InRange(followers, 95, 125);
			// Saved once a minute: about 60 s at 4 views/s.
			Assert.InRange((float)Pref(run, "ProfileStatistic")["selfies"][0]["viewsAmount"], 200f, 260f);
			// The grown follower count unlocks slots 2 and 3 as well as the first.
			Assert.Equal(new[] { 1, 2, 3 }, Ids(Pref(run, "Timeline")["photos"]));
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Ids(Pref(run, "CommentsAuthors")["availableAuthors"]));
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "TopSelfies")["topSelfies"]));
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "HashtagPacks")["hashtagPacks"]));
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "AuthorTrends")["unlockedTrends"]));
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>
		/// Photo slots and authors unlock at their follower counts, hashtag packs at a selfie count,
		/// author trends at a hashtag count and a selfie's top at its followers growth; each at its
		/// threshold and not below.
		/// </summary>
		[Fact]
		public void ContentUnlocksAtItsThresholdAndNotBelow()
		{
			// Built without Player so the follower count and statistic times can be set exactly.
			var run = new GameRun();
			long now = DateTime.UtcNow.Ticks;
			var selfie = new JsonObject
			{
				["id"] = "Selfie0001", ["publishedTime"] = now - TimeSpan.TicksPerMinute,
				["likes"] = new JsonArray(), ["hashtags"] = new JsonArray(), ["comments"] = new JsonArray(), ["shares"] = new JsonArray(),
			};
			// initialTime and updatedTime are both now so no offline time is credited, and
			// additionalCount 9 puts the player one below the second slot.
			var statistic = new JsonObject { ["initialTime"] = now, ["updatedTime"] = now, ["followers"] = new JsonObject { ["amount"] = 0, ["additionalCount"] = 9 }, ["selfies"] = new JsonArray() };
			var prefs = new JsonObject
			{
				["Tutorial.Intro"] = 1,
				["Selfies"] = new JsonObject { ["selfieList"] = new JsonArray(selfie) }.ToJsonString(),
				["Timeline"] = "{\"photos\":[{\"id\":1,\"activationTime\":" + now + ",\"contentId\":\"Selfie0001\"}],\"photosOfYou\":[]}",
				["ProfileStatistic"] = statistic.ToJsonString(),
			};
			run.SavePrefs(prefs);

			// 9 followers, one selfie with no hashtag and no like (no growth).
			run.Run("wait 2", "quit");
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "Timeline")["photos"]));
			Assert.Equal(new[] { 0, 1, 2 }, Ids(Pref(run, "CommentsAuthors")["availableAuthors"]));
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "HashtagPacks")["hashtagPacks"]));
			// These prefs may be absent when nothing has unlocked; ?. turns that into null and Ids
			// into an empty array.
			Assert.Empty(Ids(Pref(run, "AuthorTrends")?["unlockedTrends"]));
			Assert.Empty(Ids(Pref(run, "TopSelfies")?["topSelfies"]));

			// A later start with 10 followers, a hashtag and a bronze like: views 2/s x attraction
			// 0.25 = 0.5 followers/s, over the top's 0.25.
			var saved = run.SavedPrefs();
			// The same selfie object is edited for the second start; with no growth before,
			// neither trend nor top could unlock.
			selfie["hashtags"] = new JsonArray(new JsonObject { ["id"] = 0, ["publishTime"] = now });
			selfie["likes"] = new JsonArray(new JsonObject { ["likesCount"] = 10, ["rating"] = 1, ["attemptTime"] = now });
			// DeepClone is needed because selfie already belongs to the array saved for the first
			// start, and a JsonNode can have only one parent.
			saved["Selfies"] = new JsonObject { ["selfieList"] = new JsonArray(selfie.DeepClone()) }.ToJsonString();
			// updatedTime moves to the current time so the gap since the first start is not
			// counted as growth.
			statistic["updatedTime"] = DateTime.UtcNow.Ticks;
			statistic["followers"]["additionalCount"] = 10;
			saved["ProfileStatistic"] = statistic.ToJsonString();
			run.SavePrefs(saved);
			string output = run.Run("wait 2", "quit");
			// 10 followers unlock slot 2, which 9 did not.
			Assert.Equal(new[] { 1, 2 }, Ids(Pref(run, "Timeline")["photos"]));
			Assert.Equal(new[] { 0, 1, 2 }, Ids(Pref(run, "CommentsAuthors")["availableAuthors"]));
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "HashtagPacks")["hashtagPacks"]));
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "AuthorTrends")["unlockedTrends"]));
			// The top unlocks because 0.5 followers/s exceeds its 0.25 threshold.
			Assert.Equal(new[] { 1 }, Ids(Pref(run, "TopSelfies")["topSelfies"]));
			Assert.DoesNotContain("Exception", output);
		}
	}

	/// <summary>
	/// The rules under buying, sharing and growth taken in-process: the views and attraction
	/// polynomials of a selfie, held entries counted once, and the comment price rate.
	/// </summary>
	[Collection("InProcess")]
	public class SelfieTestsInProcess
	{
		const string Id = "Selfie0003";
		/// <summary>
		/// A fixed time keeps the polynomial values independent of the clock; At(s) is T plus s
		/// seconds.
		/// </summary>
		static readonly long T = new DateTime(2030, 1, 1).Ticks;

		public SelfieTestsInProcess()
		{
			// xUnit builds a new instance per test, so each test gets its own empty data folder;
			// the variable is process-wide, which is why these tests share the "InProcess"
			// collection and do not run in parallel with one another.
			string dir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("MSS_DATA_DIR", dir);
		}

		static long At(int seconds)
		{
			return T + seconds * TimeSpan.TicksPerSecond;
		}

		/// <summary>
		/// Views = (new feature + hashtags) x (1 + shares), zero before publishing. Selfie0003 has
		/// no top; its new feature gives 1 for an hour, #Delicious (8) is highly relevant (1) and
		/// #Dessert (9) medium (0.5), a share gives 0.5.
		/// </summary>
		[Fact]
		public void ViewsAreFeaturesAndHashtagsTimesSharesAfterPublishing()
		{
			var data = new SelfieData(Id, T);
			data.hashtags.Add(new SelfieData.SelfieHashtagData { id = 8, publishTime = At(10) });
			data.hashtags.Add(new SelfieData.SelfieHashtagData { id = 9, publishTime = At(20) });
			data.shares.Add(new SelfieData.SelfieShareData { networkId = (int)SocialNetworkType.Facebook, publishTime = At(30) });
			// Traced: at T, 0; at 5 s, new 1; at 25 s, 1 + #Delicious 1 + #Dessert 0.5 = 2.5; at
			// 60 s, 2.5 × (1 + share 0.5) = 3.75; at 3601 s the new feature is gone, (1 + 0.5) ×
			// 1.5 = 2.25.
			var views = new SelfieViews(data).GetPolynomial();

			Assert.Equal(0f, views.ValueAt(T));
			Assert.Equal(1f, views.ValueAt(At(5)));
			Assert.Equal(2.5f, views.ValueAt(At(25)));
			Assert.Equal(3.75f, views.ValueAt(At(60)));
			Assert.Equal(2.25f, views.ValueAt(At(3601)));
			Assert.Equal(At(10), views.RefreshTime(At(5)));
			// RefreshTime gives the next point where the value changes: the hashtag at 10 s, then
			// the end of the new feature at 3600 s.
			Assert.Equal(At(3600), views.RefreshTime(At(60)));
		}

		/// <summary>
		/// Attraction = (1 + comments by fame) x the best like rating so far: nothing before a like.
		/// </summary>
		[Fact]
		public void AttractionIsOnePlusCommentsTimesTheBestLikeRating()
		{
			var data = new SelfieData(Id, T);
			data.comments.Add(new SelfieData.SelfieCommentData { authorId = (int)AuthorId.CrazyBob, publishTime = At(10) });
			data.likes.Add(new SelfieData.SelfieLikesData { rating = 1, attemptTime = At(20) });
			data.comments.Add(new SelfieData.SelfieCommentData { authorId = (int)AuthorId.GustiMahoe, publishTime = At(30) });
			data.likes.Add(new SelfieData.SelfieLikesData { rating = 3, attemptTime = At(40) });
			data.likes.Add(new SelfieData.SelfieLikesData { rating = 2, attemptTime = At(50) });
			// Traced: at 15 s there is no like, so 0; at 25 s (1 + CrazyBob 0.1) × rating-1 0.25 =
			// 0.275; at 35 s GustiMahoe adds 0.8, giving 1.9 × 0.25 = 0.475; at 60 s the best
			// rating 3 counts as 1 and the later rating 2 does not lower it, giving 1.9.
			var attraction = new SelfieAttraction(data).GetPolynomial();

			Assert.Equal(0f, attraction.ValueAt(At(15)));
			// Compared to four decimals because the values are floats.
			Assert.Equal(0.275f, attraction.ValueAt(At(25)), 4);
			Assert.Equal(0.475f, attraction.ValueAt(At(35)), 4);
			Assert.Equal(1.9f, attraction.ValueAt(At(60)), 4);
		}

		/// <summary>
		/// A bought hashtag, comment, share or like is held (not counted) until released, then
		/// counted once, though the data service reports it on both.
		/// </summary>
		[Fact]
		public void HeldEntriesCountOnlyOnceReleased()
		{
			// The result is not checked: the selfie only has to exist, whether added here or
			// already present.
			Selfies.TryAddSelfie(Id);
			var activity = new SelfieActivity(Selfies.GetSelfieData(Id));
			SelfieActivity loaded = null;
			activity.SubscribeForUpdates();
			try
			{
				// Baseline counts, so the asserts below compare by difference rather than absolute
				// numbers.
				int hashtags = activity.Views.Hashtags.Count, shares = activity.Views.Shares.Count;
				int comments = activity.Attraction.Comments.Count, likes = activity.Attraction.LikesRating.LikeFuncs.Count;
				// A hashtag and a network not yet on the selfie are picked so each publish can
				// succeed.
				var hashtag = SelfieConfigs.GetAvailableHashtagsForSelfie(Id).First(h => !Selfies.IsHashtagExist(Id, h));
				var network = new[] { SocialNetworkType.Facebook, SocialNetworkType.VKontakte }.First(n => !Selfies.IsSelfieShared(Id, n));

				Assert.True(Selfies.TryPublishHashtag(Id, hashtag));
				Assert.True(Selfies.TryPublishComment(Id, AuthorId.CrazyBob, 1));
				Assert.True(Selfies.TryAddShare(Id, network));
				Assert.True(Selfies.TryAddCollectLikesAttempt(Id, 10, 2));
				// A selfie's activity built meanwhile holds them back too.
				loaded = new SelfieActivity(Selfies.GetSelfieData(Id));
				loaded.SubscribeForUpdates();
				Assert.Equal(comments, loaded.Attraction.Comments.Count);
				Assert.Equal(likes, loaded.Attraction.LikesRating.LikeFuncs.Count);
				Assert.Equal(hashtags, loaded.Views.Hashtags.Count);
				Assert.Equal(shares, loaded.Views.Shares.Count);
				Assert.Equal(hashtags, activity.Views.Hashtags.Count);
				Assert.Equal(comments, activity.Attraction.Comments.Count);
				Assert.Equal(shares, activity.Views.Shares.Count);
				Assert.Equal(likes, activity.Attraction.LikesRating.LikeFuncs.Count);

				Selfies.UnholdHashtags(Id);
				Selfies.UnholdComments(Id);
				Selfies.UnholdShares(Id);
				Selfies.UnholdLikes(Id);
				// Releasing hashtags a second time must not add the hashtag again: the counts
				// below are still baseline + 1.
				Selfies.UnholdHashtags(Id);
				Assert.Equal(hashtags + 1, activity.Views.Hashtags.Count);
				Assert.Equal(comments + 1, activity.Attraction.Comments.Count);
				Assert.Equal(shares + 1, activity.Views.Shares.Count);
				Assert.Equal(likes + 1, activity.Attraction.LikesRating.LikeFuncs.Count);
				Assert.Equal(comments + 1, loaded.Attraction.Comments.Count);
				Assert.Equal(likes + 1, loaded.Attraction.LikesRating.LikeFuncs.Count);
				Assert.Equal(hashtags + 1, loaded.Views.Hashtags.Count);
				Assert.Equal(shares + 1, loaded.Views.Shares.Count);
			}
			finally
			{
				// Unsubscribing in finally stops the static data service from calling into these
				// activities in later tests, even when an assert fails.
				activity.UnsubscribeFromUpdates();
				loaded?.UnsubscribeFromUpdates();
			}
		}

		/// <summary>
		/// A cell's view models refreshed for another selfie follow that one: its trend is active,
		/// and the share rows of the selfie before no longer react to its shares.
		/// </summary>
		[Fact]
		public void ViewModelsRefreshedForAnotherSelfieFollowIt()
		{
			Selfies.TryAddSelfie("Selfie0002");
			Selfies.TryAddSelfie("Selfie0004");
			// Trend 2 needs #15, which only Selfie0002 has.
			Assert.True(Selfies.TryPublishHashtag("Selfie0002", (RalmeNex.MySelfieStory2.Hashtags.HashtagId)15));
			Selfies.UnholdHashtags("Selfie0002");
			// With #15 published on Selfie0002, adding trend 2 makes that selfie's trend active.
			RalmeNex.MySelfieStory2.HashtagTrends.DataService.AddTrend(2);
			var trend = new SelfieTrend("Selfie0004");
			var shares = new SelfieShares("Selfie0004");
			// A copy of the old rows, taken before Refresh, so they can be checked after the view
			// model has moved on.
			var before = shares.Shares.ToList();
			try
			{
				Assert.False(trend.IsActive);
				trend.Refresh("Selfie0002");
				Assert.True(trend.IsActive);

				shares.Refresh("Selfie0002");
				Assert.True(Selfies.TryAddShare("Selfie0004", SocialNetworkType.Facebook));
				Selfies.UnholdShares("Selfie0004");
				// The old rows belong to Selfie0004; after refreshing to Selfie0002 they must not
				// flip to shared when Selfie0004 is shared.
				Assert.DoesNotContain(before, row => row.IsShared);
			}
			finally
			{
				// Disposed in finally so the view models stop listening to the data service.
				trend.Dispose();
				shares.Dispose();
			}
		}

		/// <summary>
		/// The features and hashtags flow: its measured size wraps its rows inside the side padding
		/// as its layout does, so both give the same height.
		/// </summary>
		[Fact]
		public void FlowLayoutMeasuresTheHeightItsLayoutGives()
		{
			// Worked: width 100 less padding 10 + 10 leaves 80; two 40-wide views plus a 10 gap
			// need 90, so they wrap into two rows: 10 + 20 + 5 + 20 + 10 = 65.
			var layout = new FlowLayout { verticalSpace = 5, horizontalSpace = 10, padding = new Padding { left = 10, right = 10, top = 10, bottom = 10 } };
			var parent = (RectTransform)new GameObject("Flow").transform;
			parent.sizeDelta = new Vector2(100, 0);
			var views = Enumerable.Range(0, 2).Select(i => (RectTransform)new GameObject("View").transform).ToList();
			views.ForEach(v => v.sizeDelta = new Vector2(40, 20));
			layout.LayoutViews(parent, views);
			Assert.Equal(65f, parent.sizeDelta.y);
			// GetSize is given only the view sizes and must arrive at the same 65 as LayoutViews.
			Assert.Equal(new Vector2(100, 65), layout.GetSize(parent, views.Select(v => v.sizeDelta).ToList()));
		}

		/// <summary>
		/// A comment costs its author's fame price times 1.5 per comment that author already has on
		/// the selfie, rounded half to even.
		/// </summary>
		[Fact]
		public void CommentPriceGrowsByTheRatePerCommentOfThatAuthor()
		{
			// Price = fame price × 1.5 per existing comment: 10, 15, 22.5 → 22, 33.75 → 34; a fame
			// price of 30 gives 30 and 45.
			Func<AuthorFame, int, int> price = (fame, count) => SelfieConfigs.GetPriceForSelfieAuthorFame(Id, fame, count).Amount;
			Assert.Equal(10, price(AuthorFame.JustFriend, 0));
			Assert.Equal(15, price(AuthorFame.JustFriend, 1));
			Assert.Equal(22, price(AuthorFame.JustFriend, 2));
			Assert.Equal(34, price(AuthorFame.JustFriend, 3));
			Assert.Equal(30, price(AuthorFame.SuperStar, 0));
			Assert.Equal(45, price(AuthorFame.SuperStar, 1));
		}
	}
}
