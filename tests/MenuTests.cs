using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
	/// <summary>
	/// First-run tutorial, timeline tabs, publishing a photo, quit dialog; then the rules they rest
	/// on.
	/// </summary>
	public class MenuTests
	{
		/// <summary>The four intro steps, each pressed once its Next button has come up.</summary>
		static readonly string[] Intro =
		{
			"wait 1.5", "call TutorialIntroViewController.OnNextButton",
			"wait 1.5", "call TutorialIntroViewController.OnNextButton",
			"wait 2.5", "call TutorialIntroViewController.OnNextButton",
			"wait 2.5", "call TutorialIntroViewController.OnNextButton",
			"wait 2",
		};

		/// <summary>
		/// A saved game past the tutorial: the first two photos published a minute ago with likes
		/// (the first one with a hashtag and a comment too), the photo of you as well, and that
		/// many coins.
		/// </summary>
		static GameRun Player(int coins)
		{
			var run = new GameRun();
			long then = DateTime.UtcNow.AddMinutes(-1).Ticks;
			var selfies = new JsonArray();
			foreach (string id in new[] { "Selfie0001", "Selfie0002", "Selfie0004" })
			{
				selfies.Add(new JsonObject
				{
					["id"] = id, ["publishedTime"] = then,
					["likes"] = new JsonArray(new JsonObject { ["likesCount"] = 10, ["rating"] = 1, ["attemptTime"] = then }),
					["hashtags"] = new JsonArray(), ["comments"] = new JsonArray(), ["shares"] = new JsonArray(),
				});
			}
			selfies[0]["hashtags"].AsArray().Add(new JsonObject { ["id"] = 0, ["publishTime"] = then });
			selfies[0]["comments"].AsArray().Add(new JsonObject { ["authorId"] = 0, ["commentId"] = 1, ["publishTime"] = then });
			JsonObject Photo(int id, string selfie) => new JsonObject { ["id"] = id, ["activationTime"] = then, ["contentId"] = selfie };
			var prefs = new JsonObject
			{
				["Tutorial.Intro"] = 1,
				["Selfies"] = new JsonObject { ["selfieList"] = selfies }.ToJsonString(),
				["Timeline"] = new JsonObject
				{
					["photos"] = new JsonArray(Photo(1, "Selfie0001"), Photo(2, "Selfie0002")),
					["photosOfYou"] = new JsonArray(Photo(1, "Selfie0004")),
				}.ToJsonString(),
				["Wallet"] = "{\"moneyList\":[{\"id\":1,\"count\":" + coins + "},{\"id\":2,\"count\":5}]}",
			};
			run.SavePrefs(prefs);
			return run;
		}

		/// <summary>What the n-th run of that command printed, up to the next command.</summary>
		static string After(string output, string command, int n = 0)
		{
			return output.Split("> " + command + "\n")[n + 1].Split("\n> ")[0];
		}

		const string Cell = "label: Selfie_Performance_Hint_Text";
		const string Buy = "call UnlockTimelinePhotoView.buyButtonView.buyButton.onClick.Invoke";

		/// <summary>
		/// The whole first run: the intro, the take-shot step, then the photo-details steps (likes
		/// through the first level, a hashtag, a comment), back blocked until the end.
		/// </summary>
		[Fact]
		public void FirstRunTutorialStepsAdvanceAreSavedAndEndWithBackEnabled()
		{
			var run = new GameRun();
			const string Tutorial = "call SelfieDetailsViewController.tutorialController.";
			string output = run.Run(Intro.Concat(new[]
			{
				"show MainMenuTutorialController",
				"call AddTimelinePhotoView.OnBtnPressed", "show",
				"call TakeShotViewController.OnTakeShotBtn", "wait 1.5", "back", "show",
				Tutorial + "likesBtn.onClick.Invoke", "call SelfieDetailsViewController.OnCollectLikesButton", "wait 2", "touch 0 0", "wait 3",
				"call SelfieLikesAwardView.OnOkButton", "wait 2", "show", "call TutorialLevelCompletedViewController.Back", "wait 2.5",
				"show PhotoDetailsTutorialController",
				Tutorial + "hashtagsBtn.onClick.Invoke", "call SelfieDetailsViewController.OnHashtagButton",
				"call SelfieHashtagsPanelController.shopItemView.buyButton.onClick.Invoke", "wait 1", "call HashtagsRouletteController.Stop", "wait 3",
				"call HashtagsRouletteAwardView.OnOkButton", "wait 3", "show PhotoDetailsTutorialController",
				Tutorial + "commentsBtn.onClick.Invoke", "call SelfieDetailsViewController.OnCommentsButton",
				"call ShopItemButtonView.buyButton.onClick.Invoke", "wait 2", "call SelfieCommentAwardView.OnOkButton", "wait 3",
				"show PhotoDetailsTutorialController", "back", "show", "quit",
			}).ToArray());
			Assert.Contains("descriptionLabel: UITutorial_Step1_Description", After(output, "show MainMenuTutorialController"));
			Assert.Contains("screen: TakeShotViewController\n        descriptionLabel: UITutorial_Step2_Description", output);
			string blocked = After(output, "show", 1);
			Assert.StartsWith("screen: SelfieDetailsViewController", blocked);
			Assert.Contains("descriptionLabel: UITutorial_Step3_1_Description", blocked);
			Assert.Contains("description: UITutorial_Step4_Description", After(output, "show", 2));
			Assert.Contains("descriptionLabel: UITutorial_Step5_1_Description", After(output, "show PhotoDetailsTutorialController", 0));
			Assert.Contains("descriptionLabel: UITutorial_Step6_1_Description", After(output, "show PhotoDetailsTutorialController", 1));
			Assert.Contains("descriptionLabel: UITutorial_Step7_1_Description", After(output, "show PhotoDetailsTutorialController", 2));
			Assert.StartsWith("screen: MainMenuViewController", After(output, "show", 3));
			Assert.Equal("1", run.Pref("Tutorial.Intro"));
			var first = JsonNode.Parse(run.Pref("Selfies"))["selfieList"][0];
			Assert.Equal("Selfie0001", (string)first["id"]);
			Assert.Single(first["likes"].AsArray());
			Assert.Single(first["hashtags"].AsArray());
			Assert.Single(first["comments"].AsArray());
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void TimelineTabsShowTheirPhotosAndACellOpensItsSelfie()
		{
			string output = Player(10).Run(
				"call MainMenuViewController.listViewToggle.set_isOn True", "show MainMenuViewController",
				"call MainMenuViewController.photosOfYouViewToggle.set_isOn True", "show MainMenuViewController",
				"call MainMenuViewController.gridViewToggle.set_isOn True", "show MainMenuViewController",
				"call TimelineItemView.OnSelectBtn", "show", "quit");
			string list = After(output, "show MainMenuViewController", 0);
			Assert.Contains("listViewToggle: on", list);
			Assert.Equal(2, GameRun.Count(list, Cell));
			Assert.Contains("hashtagsLabel: #Beach", list);
			Assert.Contains("lastCommentLabel: Comment_1", list);
			string ofYou = After(output, "show MainMenuViewController", 1);
			Assert.Contains("photosOfYouViewToggle: on", ofYou);
			Assert.Equal(1, GameRun.Count(ofYou, Cell));
			string grid = After(output, "show MainMenuViewController", 2);
			Assert.Contains("gridViewToggle: on", grid);
			Assert.Equal(2, GameRun.Count(grid, Cell));
			Assert.DoesNotContain("hashtagsLabel", grid);
			string details = After(output, "show", 0);
			Assert.StartsWith("screen: SelfieDetailsViewController", details);
			Assert.Contains("label: #Beach", details);
			Assert.Contains("commentLabel: Comment_1", details);
			Assert.DoesNotContain("Exception", output);

			// A second photo of you comes two minutes after the first while its tab is shown; the
			// tab shown again lists it once.
			var later = Player(10);
			string remote = Path.Combine(later.DataDir, "remote.json");
			File.WriteAllText(remote, "{\"TimelineScenario\":{\"photos\":[],\"photosOfYou\":[{\"id\":1,\"selfieId\":\"Selfie0004\",\"timeMinutes\":1},"
				+ "{\"id\":2,\"selfieId\":\"Selfie0003\",\"timeMinutes\":2}]}}");
			later.Env["MSS_REMOTE_CONFIG"] = remote;
			output = later.Run("call MainMenuViewController.photosOfYouViewToggle.set_isOn True", "wait 125", "show MainMenuViewController",
				"call MainMenuViewController.gridViewToggle.set_isOn True", "call MainMenuViewController.photosOfYouViewToggle.set_isOn True",
				"show MainMenuViewController", "quit");
			Assert.Equal(2, GameRun.Count(After(output, "show MainMenuViewController", 0), Cell));
			Assert.Equal(2, GameRun.Count(After(output, "show MainMenuViewController", 1), Cell));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void PublishingBuysTheLockedSlotWithCoinsAndOpensTheNewSelfie()
		{
			var run = Player(30);
			string output = run.Run(
				"call AddTimelinePhotoView.OnBtnPressed", "show", Buy, "show TopPanelController",
				"call TakeShotViewController.OnTakeShotBtn", "wait 1.5", "show", "quit");
			string takeShot = After(output, "show", 0);
			Assert.StartsWith("screen: TakeShotViewController", takeShot);
			Assert.Contains("targetFollowersLabel: 30", takeShot);
			Assert.Contains("priceLabel: <sprite name=coin>20", takeShot);
			Assert.Contains("Coins: 10", After(output, "show TopPanelController"));
			Assert.StartsWith("screen: SelfieDetailsViewController", After(output, "show", 1));
			Assert.Contains("{\"id\":3,\"activationTime\":", run.Pref("Timeline"));
			Assert.Contains("\"contentId\":\"Selfie0003\"", run.Pref("Timeline"));
			Assert.Contains("\"id\":\"Selfie0003\"", run.Pref("Selfies"));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BackOnTheMenuAsksToQuitResumeReturnsQuitEnds()
		{
			string output = Player(10).Run("back", "show", "call QuitAppDialogViewController.Back", "show",
				"back", "call QuitAppDialogViewController.OnQuitBtn", "show");
			string dialog = After(output, "show", 0);
			Assert.StartsWith("screen: QuitAppDialogViewController", dialog);
			Assert.Contains("quitBtnLabel: Quit_Button_Label", dialog);
			Assert.StartsWith("screen: MainMenuViewController", After(output, "show", 1));
			// The program ended at the quit button: the last "show" never ran; quitting was heard.
			Assert.Equal(2, GameRun.Count(output, "> show\n"));
			Assert.Contains("Notification scheduled #1", output.Split("> call QuitAppDialogViewController.OnQuitBtn")[1]);
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>
		/// A full screen hides what lies below it, a popup leaves it shown; back shows the covered
		/// screens again; a screen pushed back to the menu leaves the screens between them.
		/// </summary>
		[Fact]
		public void NavigationCoversFullScreensOnlyAndBackShowsTheCoveredOnes()
		{
			string output = Player(30).Run(
				"call MainMenuViewController.OnSettingsButton", "show MainMenuViewController", "back",
				"call TimelineItemView.OnSelectBtn", "show MainMenuViewController",
				"back", "show MainMenuViewController",
				"call AddTimelinePhotoView.OnBtnPressed", Buy, "call TakeShotViewController.OnTakeShotBtn", "wait 1.5",
				"back", "show", "quit");
			Assert.Equal(2, GameRun.Count(After(output, "show MainMenuViewController", 0), Cell));
			Assert.Equal(0, GameRun.Count(After(output, "show MainMenuViewController", 1), Cell));
			Assert.Equal(2, GameRun.Count(After(output, "show MainMenuViewController", 2), Cell));
			Assert.StartsWith("screen: MainMenuViewController", After(output, "show"));
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>
		/// The tutorial goes on from where a later start finds it: the intro once, the take-shot
		/// step until a photo is out, then the photo-details step while the first selfie lacks likes,
		/// hashtags or comments, with back on the details blocked.
		/// </summary>
		[Fact]
		public void TutorialResumesAtItsSavedStep()
		{
			var run = new GameRun();
			run.Run(Intro.Concat(new[] { "quit" }).ToArray());
			string second = run.Run("show MainMenuTutorialController", "call AddTimelinePhotoView.OnBtnPressed", "call TakeShotViewController.OnTakeShotBtn", "wait 1.5", "quit");
			Assert.Contains("screen: MainMenuViewController", second);
			Assert.DoesNotContain("TutorialIntroViewController", second);
			Assert.Contains("descriptionLabel: UITutorial_Step1_Description", After(second, "show MainMenuTutorialController"));
			string third = run.Run("wait 2.5", "show PhotoDetailsTutorialController", "back", "show", "quit");
			Assert.Contains("descriptionLabel: UITutorial_Step3_1_Description", After(third, "show PhotoDetailsTutorialController"));
			Assert.StartsWith("screen: SelfieDetailsViewController", After(third, "show"));
			Assert.DoesNotContain("Exception", second + third);
		}

		/// <summary>
		/// Leaving the details while the comments step awaits its comment (to play the level)
		/// leaves no panel or listener behind: back on the details the step starts once again, and
		/// the bought comment then finishes the tutorial once.
		/// </summary>
		[Fact]
		public void PhotoDetailsStepLeftMidwayStartsOnceAgainOnReturn()
		{
			const string Tutorial = "call SelfieDetailsViewController.tutorialController.";
			var run = Player(100);
			var prefs = run.SavedPrefs();
			var selfies = JsonNode.Parse((string)prefs["Selfies"]);
			selfies["selfieList"][0]["comments"] = new JsonArray();
			prefs["Selfies"] = selfies.ToJsonString();
			run.SavePrefs(prefs);
			string output = run.Run("call TimelineItemView.OnSelectBtn", "wait 2.5", Tutorial + "commentsBtn.onClick.Invoke", "wait 1",
				"call SelfieDetailsViewController.OnCollectLikesButton", "wait 2", "touch 0 0", "wait 3",
				"call SelfieLikesAwardView.OnOkButton", "wait 3", "show PhotoDetailsTutorialController",
				Tutorial + "commentsBtn.onClick.Invoke", "call SelfieDetailsViewController.OnCommentsButton",
				"call ShopItemButtonView.buyButton.onClick.Invoke", "wait 2", "call SelfieCommentAwardView.OnOkButton", "wait 3",
				"show PhotoDetailsTutorialController", "quit");
			string again = After(output, "show PhotoDetailsTutorialController");
			Assert.Contains("descriptionLabel: UITutorial_Step6_1_Description", again);
			Assert.DoesNotContain("UITutorial_Step6_2_Description", again);
			string finish = After(output, "show PhotoDetailsTutorialController", 1);
			Assert.Equal(1, GameRun.Count(finish, "UITutorial_Step7_1_Description"));
			Assert.DoesNotContain("UITutorial_Step6_2_Description", finish);
			Assert.DoesNotContain("Exception", output);
		}

		/// <summary>A locked slot costs its price in coins: one coin short is refused and opens the
		/// store, the exact price buys it.</summary>
		[Fact]
		public void LockedSlotIsBoughtOnlyWithItsFullPrice()
		{
			var poor = Player(19);
			string refused = poor.Run("call AddTimelinePhotoView.OnBtnPressed", Buy, "show", "show TopPanelController", "back", "show", "quit");
			Assert.StartsWith("screen: StoreViewController", After(refused, "show"));
			Assert.Contains("Coins: 19", After(refused, "show TopPanelController"));
			Assert.Contains("priceLabel: <sprite name=coin>20", After(refused, "show", 1));
			Assert.DoesNotContain("\"id\":3,", poor.Pref("Timeline"));

			var exact = Player(20);
			string bought = exact.Run("call AddTimelinePhotoView.OnBtnPressed", Buy, "show TopPanelController", "quit");
			Assert.Contains("Coins: 0", After(bought, "show TopPanelController"));
			Assert.Contains("\"id\":3,", exact.Pref("Timeline"));
			Assert.DoesNotContain("Exception", refused + bought);
		}
	}
}
