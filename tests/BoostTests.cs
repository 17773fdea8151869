using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using RalmeNex.MySelfieStory2.FollowerBoosters;
using RalmeNex.MySelfieStory2.ProfileActivity;
using RalmeNex.MySelfieStory2.UI;
using RalmeNex.RealTime;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Jobs 21-24: story booster, promotions, likes locker, interstitial pacing; then the rules
	/// they rest on.
	/// </summary>
	public class BoostTests
	{
		/// <summary>
		/// A player past the tutorial: the given selfies published a minute ago on the timeline,
		/// each with likes or none.
		/// </summary>
		internal static void Player(string dataDir, bool liked, int selfies, params string[] extra)
		{
			long ticks = DateTime.UtcNow.AddMinutes(-1).Ticks;
			var list = new List<object>();
			var photos = new List<object>();
			for (int i = 1; i <= selfies; i++)
			{
				string id = "Selfie000" + i;
				var likes = liked ? new object[] { new { likesCount = 10, rating = 1, attemptTime = ticks } } : new object[0];
				list.Add(new { id, publishedTime = ticks, likes, hashtags = new object[0], comments = new object[0], shares = new object[0] });
				photos.Add(new { id = i, activationTime = ticks, contentId = id });
			}
			var prefs = new Dictionary<string, object>
			{
				["Tutorial.Intro"] = 1,
				["Selfies"] = JsonSerializer.Serialize(new { selfieList = list }),
				["Timeline"] = JsonSerializer.Serialize(new { photos, photosOfYou = new object[0] }),
			};
			for (int i = 0; i + 1 < extra.Length; i += 2)
				prefs[extra[i]] = extra[i + 1];
			File.WriteAllText(Path.Combine(dataDir, "playerprefs.json"), JsonSerializer.Serialize(prefs));
		}

		[Fact]
		public void StoryButtonStopsAtNoAd()
		{
			var run = new GameRun();
			Player(run.DataDir, true, 2);
			string output = run.Run("show StoryController", "call StoryController.OnActivateBtn", "wait 2", "show StoryController", "show TopPanelController", "quit");
			Assert.Contains("ads_impression\tads_type=rewarded\tnetwork=\n", File.ReadAllText(Path.Combine(run.DataDir, "analytics.log")));
			Assert.DoesNotContain("FollowerBoosters", run.File("playerprefs.json"));
			Assert.DoesNotContain("elapsedTimeLabel", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Collection("InProcess")]
	public class BoostRuleTests
	{
		public BoostRuleTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("MSS_DATA_DIR", dir);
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
				AdsStandIn.ReadyAndFinished = true;
				for (int i = 0; i < 10; i++)
					EngineLoop.Frame(1f);
				Assert.True(story.availableView.activeSelf);

				story.OnActivateBtn();
				Assert.True(story.activeView.activeSelf);
				Assert.Equal("60:00", story.elapsedTimeLabel.text);
				var growth = new FollowerBoostersActivity().GetPolynomial();
				long now = RealDateTime.UtcNow.Ticks;
				Assert.Equal(2f, growth.ValueAt(now + TimeSpan.TicksPerMinute * 59));
				Assert.Equal(1f, growth.ValueAt(now + TimeSpan.TicksPerMinute * 61));
			}
			finally
			{
				AdsStandIn.ReadyAndFinished = false;
				story.Terminate();
				UnityEngine.Object.DestroyImmediate(story.gameObject);
			}
		}
	}
}
