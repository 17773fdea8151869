/*
 * Checks the game's platform features end to end. PlatformTests gives a GameRun a script of call,
 * show and quit commands, then reads what it printed and the playerprefs.json and analytics.log
 * left in its data directory. WithAccounts points the run at a social accounts file through its
 * environment before the run starts, so the session begins signed in. PlatformRuleTests calls the
 * Firebase, bundle, async and remote config types directly in this process instead. Those tests
 * steer them through process-wide environment variables and singletons that every test in that
 * class shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using RalmeNex;
using RalmeNex.AssetBundles;
using RalmeNex.AssetBundles.Loader;
using RalmeNex.FirebaseCloud;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Story;
using RalmeNex.MySelfieStory2.UI;
using RalmeNex.RemoteConfig;
using RalmeNex.Utils;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Through the host: settings, social account, invite friends, rating, Google Play Games,
	/// Firebase cloud; then the settings and sign-in rules they rest on.
	/// </summary>
	public class PlatformTests
	{
		/// <summary>A signed-in account on both networks: one friend to invite, one who plays.</summary>
		static GameRun WithAccounts()
		{
			var run = new GameRun();
			string path = Path.Combine(run.DataDir, "accounts.json");
			// The Facebook account lists two friends; the entry marked installed counts as someone
			// who already plays, so only the other one is offered for invites.
			File.WriteAllText(path, "{\"facebook\":{\"id\":\"fb1\",\"first_name\":\"Anna\",\"last_name\":\"Petrova\",\"friends\":["
				+ "{\"id\":\"fb2\",\"first_name\":\"Ivan\",\"last_name\":\"Sidorov\"},{\"id\":\"fb3\",\"first_name\":\"Olga\",\"last_name\":\"Ivanova\",\"installed\":true}]},"
				+ "\"vkontakte\":{\"id\":\"vk1\",\"first_name\":\"Anna\",\"last_name\":\"Vk\"}}");
			// The path reaches the game through the run's environment, so the file must be written
			// before Run is called.
			run.Env["MSS_SOCIAL_ACCOUNTS"] = path;
			return run;
		}

		[Fact]
		public void SettingsSaveAndMuteShowVersionOpenLinksAndJoinCommunity()
		{
			var run = WithAccounts();
			// The show comes after both toggles, so the settings screen, including its version
			// text, is printed in its changed state.
			string output = run.Run("call MainMenuViewController.OnSettingsButton", "call SettingsViewController.soundToggle.set_isOn true",
				"call SettingsViewController.musicToggle.set_isOn true", "call AudioListener.get_volume", "show", "call SettingsViewController.OnFacebookBtn",
				"call SettingsViewController.OnVkontakteBtn", "call JoinToCommunityViewController.OnOpenBtn", "quit");
			// Turning a toggle on mutes its channel: with sound and music both on, the listener
			// volume reads 0.
			Assert.Contains("get_volume\n= 0", output);
			// Settings are saved as a JSON string inside playerprefs.json, which is why the quotes
			// in the expected text are escaped.
			Assert.Contains("\"musicOn\\\":0,\\\"soundsOn\\\":0", run.File("playerprefs.json"));
			Assert.Contains("versionText: 1.0 (1)", output);
			Assert.Contains("OpenURL https://www.facebook.com/examplephotogame", output);
			Assert.Contains("vkontakte joined community YOUR_VK_COMMUNITY_ID", output);
			Assert.Contains("OpenURL https://vk.com/examplephotogame", output);
		}

		[Fact]
		public void FacebookAccountShowsItsNameAndSignsInToFirebaseLogoutClearsIt()
		{
			string output = WithAccounts().Run("call MainMenuViewController.OnSettingsButton", "call SocialNetworkPanelController.OnLogoutBtn",
				"show", "call SocialNetworkPanelController.OnConnectBtn", "show", "quit");
			// Splitting on the prompt gives one piece per command, with start-up output at index
			// 0: index 2 follows the logout, 3 its show, 4 the connect and 5 the second show.
			string[] steps = output.Split("\n> ");
			Assert.Contains("Firebase Auth signed out", steps[2]);
			Assert.Contains("connetctToLabel: Connect to Facebook", steps[3]);
			// After logout the panel offers to connect again and no longer carries the account
			// name.
			Assert.DoesNotContain("Anna Petrova", steps[3]);
			Assert.Contains("Firebase Auth signed in with facebook.com", steps[4]);
			Assert.Contains("userNameText: Anna Petrova", steps[5]);
		}

		[Fact]
		public void InvitingAFriendMarksHimAndPaysTheAward()
		{
			var run = WithAccounts();
			string output = run.Run("call MainMenuViewController.OnSettingsButton", "call SocialNetworkPanelController.OnInviteFriendsBtn",
				"show", "call InviteFriendView.OnInviteBtn", "show", "show WalletController", "quit");
			Assert.Contains("nameLabel: Ivan Sidorov", output);
			// The friend marked installed must not be listed at all.
			Assert.DoesNotContain("Olga", output);
			Assert.Contains("facebook invite to fb2: Join me and follow my photos!", output);
			Assert.Contains("inviteBtnLabel: Invite_Friends_Button_InvitedState", output);
			// A new game starts with 10 coins, so the 5-coin invite award logged below makes 15.
			Assert.Contains("Coins: 15", output);
			Assert.Contains("item_friend_invite_reward\tcurrency=<sprite name=coin>\tamount=5", run.File("analytics.log"));
		}

		[Fact]
		public void RatingLogsStarsAsksForAReviewOrFeedbackAndCloses()
		{
			var run = new GameRun();
			// Two rounds: 5 stars should lead to the store review text, 2 stars to the feedback
			// form.
			string output = run.Run("call MainMenuViewController.OnRateUsButton", "call RateStarsView.OnStarBtn 5", "show",
				"call FeedbackFormController.OnSendBtn", "call MainMenuViewController.OnRateUsButton", "call RateStarsView.OnStarBtn 2",
				"call FeedbackFormController.OnSendBtn", "show", "quit");
			Assert.Contains("descriptionLabel: Thank you for 5 stars! Please rate us in the store.", output);
			// Only the text after the last show is checked, so the rate screen must be closed once
			// feedback is sent.
			Assert.DoesNotContain("screen: RateViewController", output.Substring(output.LastIndexOf("> show")));
			string log = run.File("analytics.log");
			Assert.Contains("rate_stars\tstars=5", log);
			Assert.Contains("rate_stars\tstars=2", log);
			// Exactly one feedback event for the 2-star round, so one send is logged once.
			Assert.Equal(1, GameRun.Count(log, "send_feedback\tstars=2"));
		}

		[Fact]
		public void PlayGamesSignsInAndOpensLeaderboardsAndAchievements()
		{
			var run = new GameRun();
			// Tells the run that the Play Games player is signed in, so Authenticate is expected
			// to report True.
			run.Env["MSS_GPGS_SIGNED_IN"] = "1";
			string output = run.Run("call GameService.Authenticate", "call GameService.OpenLeaderboards", "call GameService.OpenAchievements", "quit");
			Assert.Contains("GPGS Authenticated: True", output);
			Assert.Contains("GPGS ShowLeaderboardUI", output);
			Assert.Contains("GPGS ShowAchievementsUI", output);
		}

		[Fact]
		public void FirebaseCloudGoesOnlineThenOfflineWithinTheMinuteAndRemoteConfigReplacesTheStoryConfig()
		{
			var run = new GameRun();
			BoostTests.Player(run, true, 2);
			string remote = Path.Combine(run.DataDir, "remote.json");
			// The remote StoryConfig entry carries a six-hour duration, which the story screen
			// must show in place of the bundled one.
			File.WriteAllText(remote, "{\"StoryConfig\":{\"durationHours\":6,\"boosterId\":1}}");
			run.Env["MSS_REMOTE_CONFIG"] = remote;
			string output = run.Run("call FirebaseCloud.UpdateOnlineState", "call FirebaseCloud.UpdateOnlineState", "show StoryController", "quit");
			// The two calls come straight after each other, so the second must report offline
			// within the same minute.
			Assert.Contains("Firebase Database online\n> call FirebaseCloud.UpdateOnlineState\nFirebase Database offline", output);
			Assert.Contains("descriptionLabel: for 6 hours", output);
		}

		[Fact]
		public void SettingsPersistAcrossStartsAndApplyAtStart()
		{
			var run = new GameRun();
			string first = run.Run("call MainMenuViewController.OnSettingsButton", "call SettingsViewController.soundToggle.set_isOn true",
				"call SettingsViewController.notificationsToggle.set_isOn true", "quit");
			// The notifications toggle on means notifications off, so leaving this run schedules
			// no reminder.
			Assert.DoesNotContain("Notification scheduled", first);

			// The second run starts from what the first saved, so sound is already muted before
			// any toggle is touched.
			string again = run.Run("call AudioListener.get_volume", "call MainMenuViewController.OnSettingsButton", "show",
				"call SettingsViewController.soundToggle.set_isOn false", "call AudioListener.get_volume", "quit");
			Assert.Contains("get_volume\n= 0", again);
			// Shown toggles are the saved flags inverted: soundsOn 0 shows soundToggle on.
			Assert.Contains("soundToggle: on\n    musicToggle: off\n    notificationsToggle: on", again);
			Assert.Contains("get_volume\n= 1", again);
			// Switching the sound toggle off stores soundsOn 1 and restores volume 1, while
			// notificationsOn stays 0 from the first run.
			Assert.Contains("\"soundsOn\\\":1,\\\"notificationsOn\\\":0", run.File("playerprefs.json"));
		}

		[Fact]
		public void LoginsTellTheirAuthDelegatesAndWithoutAnAccountLoginIsCancelled()
		{
			var none = new GameRun();
			// Without an accounts file, connect has nothing to sign in with, so the label keeps
			// its connect text and no Firebase sign-in or sign_up event follows.
			string cancelled = none.Run("call MainMenuViewController.OnSettingsButton", "call SocialNetworkPanelController.OnConnectBtn", "show", "quit");
			Assert.Contains("connetctToLabel: Connect to Facebook", cancelled);
			Assert.DoesNotContain("userNameText", cancelled);
			Assert.DoesNotContain("Firebase Auth", cancelled);
			Assert.DoesNotContain("sign_up", none.File("analytics.log"));

			var run = WithAccounts();
			// The only sign-in comes at start, since the script has no connect; the first logout
			// signs out and the second finds no session, so each line appears once.
			string output = run.Run("call MainMenuViewController.OnSettingsButton", "call SocialNetworkPanelController.OnLogoutBtn",
				"call SocialNetworkPanelController.OnLogoutBtn", "quit");
			Assert.Equal(1, GameRun.Count(output, "Firebase Auth signed in with facebook.com"));
			Assert.Equal(1, GameRun.Count(output, "Firebase Auth signed out"));
			string log = run.File("analytics.log");
			// Each network in the accounts file logs its own sign_up event.
			Assert.Contains("sign_up\tmethod=VKontakte", log);
			Assert.Contains("sign_up\tmethod=Facebook", log);
		}
	}

	/// <summary>
	/// Firebase's database call, bundle loading, async steps and the remote config fallback, called
	/// in this process.
	/// </summary>
	[Collection("InProcess")]
	public class PlatformRuleTests
	{
		public PlatformRuleTests()
		{
			// xUnit builds a new instance for each test, so every test gets its own empty data
			// directory. The variable is process-wide, and the InProcess collection keeps these
			// tests from running side by side.
			string dir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("MSS_DATA_DIR", dir);
		}

		[Fact]
		public void GetUserAnswersAtOnceWhenSignedInElseAtTheNextSignIn()
		{
			// FirebaseAuth.Instance is shared by every test in the process, so it is signed out
			// first to start with no user.
			FirebaseAuth.Instance.OnLogout(null);
			Firebase.Auth.FirebaseUser waited = null, signedIn = null;
			FirebaseAuth.Instance.GetUser(user => waited = user);
			// With no user the callback is held back, not called with null.
			Assert.Null(waited);

			// The task is not awaited: the test expects sign-in to finish within the call and the
			// held callback to fire with the new user.
			Firebase.Auth.FirebaseAuth.DefaultInstance.SignInAnonymouslyAsync();
			FirebaseAuth.Instance.GetUser(user => signedIn = user);
			Assert.NotNull(FirebaseAuth.Instance.User);
			Assert.Same(FirebaseAuth.Instance.User, waited);
			Assert.Same(FirebaseAuth.Instance.User, signedIn);
		}

		[Fact]
		public void DatabaseTransactionTakesItsReference()
		{
			var output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output is captured to read the transaction's progress line; finally puts the
			// old writer back even if the call throws.
			Console.SetOut(output);
			try
			{
				DatabaseTransaction.RunWithCallback<FollowersDatabaseTransaction>("followers/fb1", 10, (value, error) => { });
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Contains("Got reference, running transaction", output.ToString());
		}

		static BundleSpriteView Show(BundleSprite sprite)
		{
			// The loader is created once and reused by later calls in this process.
			if (BundleLoader.Instance == null)
				new GameObject("BundleLoader").AddComponent<BundleLoader>();
			// BuildingScene is set only while the view component is added and cleared before Show.
			EngineLoop.BuildingScene = true;
			var view = new GameObject("photoView").AddComponent<BundleSpriteView>();
			EngineLoop.BuildingScene = false;
			view.Show(sprite);
			// Ten frames of 1/30 s, about a third of a second, give loading time to finish before
			// the sprite is checked.
			for (int i = 0; i < 10; i++)
				EngineLoop.Frame(1f / 30f);
			return view;
		}

		[Fact]
		public void SelfiePhotoGetsTheBundlesBlankSpriteAndTheLoaderKeepsTheBundle()
		{
			string root = Path.Combine(Path.GetTempPath(), "mss-bundles-" + Guid.NewGuid().ToString("N"));
			// The test expects Selfie0003 to resolve to this file under the bundle root.
			string file = Path.Combine(root, "Android", "SophiesPhotos", "selfie0003_1024");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			// An empty file is enough: the test expects the bundle's blank sprite, named after the
			// image id.
			File.WriteAllText(file, string.Empty);
			Environment.SetEnvironmentVariable("MSS_BUNDLE_ROOT", root);
			var config = new SelfieConfig("Selfie0003");
			try
			{
				var photo = Show(new BundleSprite(config.ImageId, config.LargeImageUrl, config.SmallImageUrl));
				Assert.Equal("Selfie0003", photo.image.sprite.name);
				Assert.True(photo.BundleSprite.LoadingComplete);

				// After the file is gone the same image still loads, so the loader must have kept
				// the bundle; an id with no file gets no sprite.
				File.Delete(file);
				Assert.Equal("Selfie0003", Show(new BundleSprite(config.ImageId, config.LargeImageUrl)).image.sprite.name);
				Assert.Null(Show(new BundleSprite("Selfie0009", "https://photos.example/Android/SophiesPhotos/selfie0009_1024")).image.sprite);
			}
			finally
			{
				// The root is cleared in finally so other tests in this process do not see this
				// directory.
				Environment.SetEnvironmentVariable("MSS_BUNDLE_ROOT", null);
			}
		}

		static IEnumerator NextFrame(int value, Action<int> done)
		{
			// Yields once, so done runs on the following frame, not at once.
			yield return null;
			done(value);
		}

		static IEnumerable Flow(List<string> steps)
		{
			steps.Add("start");
			// Wraps a callback-style call in Async; yielding it pauses Flow until the callback
			// delivers 7.
			var sub = new Async<int>(done => Network.AsyncExec.RunWithCallback<int, int>(NextFrame, 7, done));
			yield return sub;
			steps.Add("sub " + sub.Value);
			// The last plain value yielded becomes the flow's result: 7 * 2 = 14.
			yield return sub.Value * 2;
		}

		[Fact]
		public void AsyncStepsRunInOrderAcrossFramesContinuationsOnceValuesPassedOn()
		{
			var steps = new List<string>();
			// Run starts the flow at once, so "start" is added before any frame passes.
			Async.Run<int>(Flow(steps), value => steps.Add("done " + value));
			Assert.Equal(new[] { "start" }, steps);
			// The test expects two frames to be enough for the sub-step and the final value.
			EngineLoop.Frame(1f / 30f);
			EngineLoop.Frame(1f / 30f);
			Assert.Equal(new[] { "start", "sub 7", "done 14" }, steps);

			Action<string> finish = null;
			var async = new Async<string>(done => finish = done);
			int runs = 0;
			// Count: finish("a") runs this once (+1), its nested Then on the finished async runs
			// at once (+10), finish("b") runs nothing again, and the later Then runs at once
			// (+100), so 111.
			async.Then(a => { runs++; a.Then(b => runs += 10); });
			finish("a");
			finish("b");
			async.Then(a => runs += 100);
			Assert.Equal(111, runs);
		}

		[Fact]
		public void RemoteConfigKeepsTheAssetsConfigForAnEmptyOrMissingValue()
		{
			string file = Path.Combine(Path.GetTempPath(), "mss-remote-" + Guid.NewGuid().ToString("N") + ".json");
			// An empty string value must count as no value, like a missing key, and give back the
			// default passed in.
			File.WriteAllText(file, "{\"Empty\":\"\"}");
			var asset = Resources.Load<StoryConfigAsset>("StoryConfig");
			try
			{
				Environment.SetEnvironmentVariable("MSS_REMOTE_CONFIG", file);
				RemoteConfigService.FetchAsync();
				Assert.True(RemoteConfigService.ActivateFetched());
				Assert.Same(asset.config, RemoteConfigService.GetJsonObject("Empty", asset.config));
				Assert.Same(asset.config, RemoteConfigService.GetJsonObject("Missing", asset.config));
			}
			finally
			{
				// Clearing the variable and fetching again resets the service so later tests do
				// not get the Empty entry.
				Environment.SetEnvironmentVariable("MSS_REMOTE_CONFIG", null);
				RemoteConfigService.FetchAsync();
				RemoteConfigService.ActivateFetched();
			}
		}
	}
}
