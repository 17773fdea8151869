/*
 * Checks offline reports, the notification centre, achievements and reminders by seeding
 * playerprefs, running a GameRun script and reading what it printed and saved. PlayedGame seeds a
 * game one photo in, with activity stamped now. StayAway moves the saved clock data so the next
 * run sees time passed. After and Badge cut the output into per-command pieces and read badge
 * counts. Tests that need time away run the game once first so the clock entry exists to edit.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Offline report, notifications, achievements, reminders; then the rules they rest on.
	/// </summary>
	public class ProgressTests
	{
		/// <summary>
		/// A tick is 100 ns, so one minute is 600,000,000 ticks and StayAway(run, 30) adds
		/// 18,000,000,000.
		/// </summary>
		static readonly long TicksPerMinute = TimeSpan.TicksPerMinute;

		/// <summary>
		/// A saved game of a player past the tutorial: the first photo published just now, with a
		/// gold like, a hashtag and a comment, so followers grow.
		/// </summary>
		static GameRun PlayedGame(params (string key, JsonNode value)[] more)
		{
			var run = new GameRun();
			// One timestamp for every entry, so the photo, like, hashtag and comment all count as
			// made this instant.
			long now = DateTime.UtcNow.Ticks;
			var prefs = new JsonObject
			{
				["Tutorial.Intro"] = 1,
				["Selfies"] = "{\"selfieList\":[{\"id\":\"Selfie0001\",\"publishedTime\":" + now + ",\"likes\":[{\"likesCount\":30,\"rating\":3,\"attemptTime\":" + now
					+ "}],\"hashtags\":[{\"id\":0,\"publishTime\":" + now + "}],\"comments\":[{\"authorId\":0,\"commentId\":1,\"publishTime\":" + now + "}],\"shares\":[]}]}",
				["Timeline"] = "{\"photos\":[{\"id\":1,\"activationTime\":" + now + ",\"contentId\":\"Selfie0001\"}],\"photosOfYou\":[]}",
			};
			// Extra keys are written after the defaults, so a key given here replaces the seeded
			// one.
			foreach (var (key, value) in more)
				prefs[key] = value;
			run.SavePrefs(prefs);
			return run;
		}

		static JsonObject Prefs(GameRun run, string key)
		{
			return JsonNode.Parse(run.Pref(key)).AsObject();
		}

		/// <summary>Time away: the boot time that RealDateTime keeps moves on by that much.</summary>
		static void StayAway(GameRun run, int minutes)
		{
			var prefs = run.SavedPrefs();
			// The clock entry is a JSON string inside prefs, parsed, changed and serialised back;
			// it exists only after a run has saved it.
			var clock = JsonNode.Parse(prefs["RalmeNex.RealDateTime.Data"].GetValue<string>());
			clock["lastOsRebootTimeTicks"] = clock["lastOsRebootTimeTicks"].GetValue<long>() + minutes * TicksPerMinute;
			prefs["RalmeNex.RealDateTime.Data"] = clock.ToJsonString();
			run.SavePrefs(prefs);
		}

		/// <summary>What each run of that command printed, in order.</summary>
		static string[] After(string output, string command)
		{
			// Skip(1) drops the text before the first run of the command; each piece runs up to
			// the next run of that command, so it may include later commands' output.
			return output.Split("> " + command + "\n").Skip(1).ToArray();
		}

		/// <summary>The count a badge shows, 0 when it is hidden (not found by show).</summary>
		static int Badge(string shown)
		{
			// Anchored to the piece's start, so a count is read only when show printed the badge's
			// component first; anything else gives 0.
			var m = Regex.Match(shown, @"^component: \w+\n\s+countLabel: (\d+)\n");
			return m.Success ? int.Parse(m.Groups[1].Value) : 0;
		}

		[Fact]
		public void OfflineDialogShowsFollowersGainedWhileAway()
		{
			var run = PlayedGame();
			// This first run saves the clock data that StayAway edits.
			run.Run("wait 2", "focus off", "quit");
			StayAway(run, 30);
			string output = run.Run();
			Assert.Contains("screen: OfflineActivityDialog", output);
			Assert.Contains("offlineLabel: 30 minutes", output);
			// Any non-zero gain passes; the exact growth is not fixed here.
			Assert.Matches(@"followersLabel: \+ [1-9]", output);
			Assert.Contains("descriptionLabel: Your profile grows for 1 hour while you are away.", output);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void PopUpsShowOnMenuAndCentreListsThemAndMarksRead()
		{
			var run = PlayedGame();
			string output = run.Run("show PopUpContainerView", "show UnreadNotificationBadge",
				"call MainMenuViewController.OnNotificationCenterButton", "show", "back", "show UnreadNotificationBadge", "quit");
			Assert.Contains("component: PopUpContainerView\n      titleLabel: PrincessAnn can comment now", output);
			string[] badges = After(output, "show UnreadNotificationBadge");
			// Opening the centre and going back marks everything read: non-zero badge before, zero
			// after.
			Assert.True(Badge(badges[0]) > 0);
			Assert.Equal(0, Badge(badges[1]));
			Assert.Contains("screen: NotificationCenterViewController", output);
			Assert.Contains("titleLabel: CrazyBob can comment now", output);
			Assert.Contains("hashtagsLabel: #Beach", output);
			Assert.Matches(@"elapsedTimeLabel: LeftTime_Label: 00:\d\d:\d\d", output);
			var centre = Prefs(run, "NotificationCenter");
			long refresh = centre["refreshTime"].GetValue<long>();
			// Read means activated no later than the saved refreshTime.
			Assert.All(centre["notifications"].AsArray(), n => Assert.True(n["activationTime"].GetValue<long>() <= refresh));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void AchievementsCountProgressBadgeAndFinishingPays()
		{
			var run = PlayedGame();
			string output = run.Run("show CompletedAchievementsBadge", "call MainMenuViewController.OnAchievementsButton", "show",
				"call AchievementView.OnFinishButton", "back", "show CompletedAchievementsBadge", "show WalletController",
				"wait 10", "show CompletedAchievementsBadge", "quit");
			Assert.Contains("screen: AchievementsViewController", output);
			Assert.Contains("targetLabel: 5 / 20", output);
			Assert.Contains("Coins: 30", output);
			// The badge drops by one when an achievement is finished and is expected back at 4
			// after ten more seconds.
			Assert.Equal(new[] { 4, 3, 4 }, After(output, "show CompletedAchievementsBadge").Select(Badge));
			Assert.Equal("[2]", Prefs(run, "Achievements")["finishedAchievements"].ToJsonString());
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void LeavingSchedulesRemindersAndReturningClearsThem()
		{
			string output = new GameRun().Run("focus off", "focus on", "quit");
			// Six reminders, from 1 hour to 6 days 23 hours ("6.23:00:00" is
			// days.hours:minutes:seconds), all cancelled when focus returns.
			Assert.Contains("Notification scheduled #1 in 01:00:00: ", output);
			Assert.Contains("Notification scheduled #6 in 6.23:00:00: ", output);
			Assert.Contains("> focus on\nNotifications cancelled: 6", output);
		}

		[Fact]
		public void OfflineDialogNeedsFifteenMinutesAway()
		{
			var run = PlayedGame();
			run.Run("wait 2", "quit");
			// 14 minutes is too short. The next 16 are counted from the "soon" run, not the first,
			// so the label reads 16, not 30.
			StayAway(run, 14);
			string soon = run.Run("quit");
			StayAway(run, 16);
			string later = run.Run("quit");
			Assert.DoesNotContain("OfflineActivityDialog", soon);
			Assert.Contains("screen: MainMenuViewController", soon);
			Assert.Contains("screen: OfflineActivityDialog", later);
			Assert.Contains("offlineLabel: 16 minutes", later);
		}

		[Fact]
		public void ClosingCentreDropsHourOldNotificationsDownToTenAndLaterOnesAreUnread()
		{
			// Twelve notifications two hours old, one tick apart from old+0 to old+11.
			long old = DateTime.UtcNow.Ticks - 120 * TicksPerMinute;
			var stored = new JsonArray();
			for (int i = 0; i < 12; i++)
				stored.Add(new JsonObject { ["activationTime"] = old + i, ["contentTypeId"] = 2, ["contentId"] = i % 5 });
			var run = PlayedGame(("NotificationCenter", new JsonObject { ["refreshTime"] = 0, ["notifications"] = stored }.ToJsonString()));
			string output = run.Run("show UnreadNotificationBadge", "call MainMenuViewController.OnNotificationCenterButton", "back",
				"show UnreadNotificationBadge", "wait 8", "show UnreadNotificationBadge", "quit");

			var centre = Prefs(run, "NotificationCenter");
			long closed = centre["refreshTime"].GetValue<long>();
			var atClose = centre["notifications"].AsArray().Select(n => n["activationTime"].GetValue<long>()).Where(t => t <= closed).ToList();
			// recent counts the played game's own notifications; the oldest seeded ones are
			// dropped so the total is 10. With recent 3, old+5 to old+11 remain.
			int recent = atClose.Count(t => t > old + 11);
			Assert.Equal(10, atClose.Count);
			Assert.Equal(Enumerable.Range(2 + recent, 10 - recent).Select(i => old + i), atClose.Where(t => t <= old + 11));

			int[] badges = After(output, "show UnreadNotificationBadge").Select(Badge).ToArray();
			// Before opening, the badge counts the twelve seeded ones plus at least one new one.
			Assert.InRange(badges[0], 13, 12 + recent);
			Assert.Equal(0, badges[1]);
			// Eight seconds later, new notifications arrive unread, between 1 and 9 of them.
			Assert.InRange(badges[2], 1, 9);
		}

		[Fact]
		public void AchievementPaysOnlyWhenCompletedAndOnlyOnce()
		{
			string fresh = new GameRun().Run("call MainMenuViewController.OnAchievementsButton", "show",
				"call AchievementView.OnFinishButton", "show WalletController", "quit");
			// A fresh game is at 1 of 20, so finishing pays nothing and the wallet keeps its 10
			// starting coins.
			Assert.Contains("targetLabel: 1 / 20", fresh);
			Assert.Contains("component: WalletController\n    Coins: 10\n", fresh);

			var run = PlayedGame();
			string first = run.Run("call MainMenuViewController.OnAchievementsButton",
				"call AchievementView.OnFinishButton", "call AchievementView.OnFinishButton", "show WalletController", "quit");
			// Neither the double tap in the first run nor a later run may pay twice: coins stay at
			// 30 and only achievement 2 is stored.
			string again = run.Run("call MainMenuViewController.OnAchievementsButton",
				"call AchievementView.OnFinishButton", "show WalletController", "quit");
			Assert.Contains("component: WalletController\n    Coins: 30\n", first);
			Assert.Contains("component: WalletController\n    Coins: 30\n", again);
			Assert.Equal("[2]", Prefs(run, "Achievements")["finishedAchievements"].ToJsonString());
		}

		[Fact]
		public void RemindersGoInDelayOrderAndOnlyWithNotificationsOn()
		{
			string config = Path.Combine(Path.GetTempPath(), "mss-rc-" + Guid.NewGuid().ToString("N") + ".json");
			// One promotion, activated now in the seeded prefs, adds a seventh reminder.
			File.WriteAllText(config, "{\"PromotionConfigs\":{\"promotions\":[{\"id\":1,\"viewsGrowthRate\":0.5,\"durationMinutes\":240,"
				+ "\"price\":{\"currencyId\":1,\"amount\":20},\"contentType\":0}]}}");
			var run = new GameRun();
			run.Env["MSS_REMOTE_CONFIG"] = config;
			run.SavePrefs(new JsonObject
			{
				["Promotions"] = "{\"promotions\":[{\"id\":1,\"activationTime\":" + DateTime.UtcNow.Ticks + "}]}",
			});
			string output = run.Run("focus off", "quit");
			// Only output before quit is scanned, so just the reminders from focus off count.
			var scheduled = Regex.Matches(output.Substring(0, output.IndexOf("> quit")), @"Notification scheduled #(\d+) in ([\d.:]+): (.*)")
				.Select(m => (id: int.Parse(m.Groups[1].Value), delay: TimeSpan.Parse(m.Groups[2].Value), text: m.Groups[3].Value)).ToList();
			Assert.Equal(Enumerable.Range(1, 7), scheduled.Select(s => s.id));
			// Ids 1 to 7 follow ascending delays; the second one is the promotion reminder at 90
			// minutes.
			Assert.Equal(scheduled.Select(s => s.delay).OrderBy(d => d), scheduled.Select(s => s.delay));
			Assert.Equal((TimeSpan.FromMinutes(90), "Reminder_Offline30minutesWithPromo_Text_0"), (scheduled[1].delay, scheduled[1].text));

			var off = new GameRun();
			// With notificationsOn 0 saved, leaving schedules nothing.
			off.SavePrefs(new JsonObject { ["Settings"] = "{\"notificationsOn\":0}" });
			string silent = off.Run("focus off", "quit");
			Assert.DoesNotContain("Notification scheduled", silent);
		}
	}
}
