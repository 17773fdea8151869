/*
 * Top-panel root. Awake wires bookkeeping across services: analytics logging for unlocks, inputs
 * for the ad scenario, and updates to the timeline, authors, hashtags and trends. Most of these
 * are computed once from current data and then re-run from a data-added or stat-updated
 * subscription. Start reads the state the animator already holds, applies it, initialises the
 * wallet and queues image preloads. Switching between Main and Game drives the music, the
 * animator, the pop-up notifications, and whether the main-state controller is initialised or
 * terminated.
 */
using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.ProfileActivity;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Advertisment;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.AuthorTrends;
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.MySelfieStory2.NotificationCenter;
using RalmeNex.MySelfieStory2.Achievements;
using RalmeNex.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class TopPanelController : MonoBehaviour
	{
		public enum TopPanelState
		{
			Main,
			Game
		}

		public Action onPauseButton;

		[Header("Controllers")]
		public Animator animationController;
		public SoundManager soundManager;
		public AudioClip inMenuMusic;
		public AudioClip inGameMusic;
		public WalletController walletController;
		public TopPanelMainStateController mainStateController;
		public TopPanelGameStateController gameStateController;
		public PopUpNotificationsController popUpNotificationsCtrl;

		private TopPanelState state;

		void Awake()
		{
			// Runs first in Awake, before any of the config lookups below.
			RemoteConfigService.ActivateFetched ();

			// Each analytics callback logs the unlocked id, together with either hours from start
			// or the current published photo counts.
			Timeline.DataService.SubscribeForPhotoAdded (data =>  
			{
				string contentId = Timeline.ConfigService.GetPhotoContentId(data.id);
				ExternalAnalytics.LogSelfieUnlocked(contentId, ProfileActivityService.HoursFromStart);
			});

			// The ad scenario is seeded with the current selfie count and the current card's
			// less-ads percentage. The card-updated and selfie-added subscriptions then keep both
			// values in step.
			AdsScenario.SetPublishedSelfiesCount(Selfies.DataService.GetSelfiesCount());
			AdsScenario.SetLessInterstitialAds(Privilege.ConfigService.GetCardFeatures(CardService.CurrentCard).lessAdsPercent);
			CardService.SubscribeForCardUpdated(card=>{
				AdsScenario.SetLessInterstitialAds(Privilege.ConfigService.GetCardFeatures(card).lessAdsPercent);
			});

			Selfies.DataService.SubscribeForDataAdded (data =>
				{
					ExternalAnalytics.LogSelfiePublished(data.id, ProfileActivityService.HoursFromStart);
					AdsScenario.SetPublishedSelfiesCount(Selfies.DataService.GetSelfiesCount());
				});

			Hashtags.DataService.SubscribeForDataAdded (data => ExternalAnalytics.LogHashtagsPackUnlocked(
				data.id, 
				Timeline.DataService.PublishedPhotosCount, 
				Timeline.DataService.PublishedPhotosOfYouCount));

			CommentsAuthors.DataService.SubscribeForDataAdded (data => ExternalAnalytics.LogCommentsAuthorUnlocked(
				data.id, 
				Timeline.DataService.PublishedPhotosCount, 
				Timeline.DataService.PublishedPhotosOfYouCount));

			HashtagTrends.DataService.SubscribeForDataAdded (data => ExternalAnalytics.LogHashtagsTrendUnlocked(
				data.trendId, 
				Timeline.DataService.PublishedPhotosCount, 
				Timeline.DataService.PublishedPhotosOfYouCount));

			AuthorTrends.DataService.SubscribeForDataAdded (data => ExternalAnalytics.LogAuthorTrendUnlocked(
				data.id, 
				Timeline.DataService.PublishedPhotosCount, 
				Timeline.DataService.PublishedPhotosOfYouCount));

			TopSelfies.DataService.SubscribeForDataAdded (data => 
			    {
				    var id = RalmeNex.MySelfieStory2.TopSelfies.ConfigService.GetSelfieId(data.id);
				    ExternalAnalytics.LogSelfieTop(id, Timeline.DataService.PublishedPhotosCount, Timeline.DataService.PublishedPhotosOfYouCount);
			    });
			
			NotificationCenterManager.Initialize();
			AchievementsManager.Initialize();
			
			// At startup, ball types are unlocked from the levels of all selfies that already have
			// like attempts. The subscription below then adds one level's balls as further likes
			// arrive.
			int followersCount = ProfileStatistic.DataService.FollowersCount;
			List<string> selfieIds = Selfies.DataService.GetSelfieIdsWithLikeAttempts();
			List<string> levelIds = Selfies.ConfigService.GetLevelIdsForSelfies(selfieIds);
			List<BallType> ballTypes = Levels.ConfigService.GetBallTypesInLevels(levelIds, false);
			
			Timeline.ScenarioService.AddUnlockedBalls(ballTypes);

			Timeline.ScenarioService.UpdatePhotos(followersCount);
			Timeline.ScenarioService.UpdatePhotoOfYou();
			
			Selfies.DataService.SubscribeForSelfieLikesAddedOrUnholded((likesData, selfieData) =>
				{
					// Likes flagged holdded are skipped, so balls unlock only for likes without
					// that flag.
					if (likesData.holdded) return;

					string selfieId = selfieData.id;
					string levelId = Selfies.ConfigService.GetLevelIdForSelfie(selfieId);
					
					Timeline.ScenarioService.AddUnlockedBalls(Levels.ConfigService.GetBallTypesInLevels(new List<string>(){levelId}, false));
				});
			
			// UpdatePhotos already ran with the startup count above, so here it is only
			// subscribed. Authors are both seeded and subscribed, using the same followers count.
			ProfileStatistic.DataService.SubscribeForFollowersCountUpdated(Timeline.ScenarioService.UpdatePhotos);
			CommentsAuthors.ScenarioService.UpdateAuthors(followersCount);
			ProfileStatistic.DataService.SubscribeForFollowersCountUpdated(CommentsAuthors.ScenarioService.UpdateAuthors);
			
			// Hashtag packs and author trends follow the same seed-then-subscribe pattern, keyed
			// on total selfie count and total hashtag count respectively. Holdded hashtags are
			// ignored, just as holdded likes are.
			Hashtags.ScenarioService.UpdateHashtagPacks(Selfies.DataService.GetSelfiesCount());
			Selfies.DataService.SubscribeForDataAdded(data=>Hashtags.ScenarioService.UpdateHashtagPacks(Selfies.DataService.GetSelfiesCount()));
			
			AuthorTrends.ScenarioService.UpdateTrends(Selfies.DataService.GetHashtagsTotalCount());
			Selfies.DataService.SubscribeForHashtagAddedOrUnholded((htData, selfieData) =>
			{
				if (htData.holdded) return;
				AuthorTrends.ScenarioService.UpdateTrends(Selfies.DataService.GetHashtagsTotalCount());
			});
			ProfileStatistic.DataService.SubscribeForSelfieStatUpdated(stat => 
			    {
				    TopSelfies.ScenarioService.UpdateTops(stat.selfieId, stat.followersGrowth);
			    });
		}

		void Start()
		{
			// The state is read back from the animator's "state" integer, so the initial state is
			// whatever the animator starts with. SetState is then applied without the equality
			// guard, so music, pop-ups and the main controller match that state.
			state = (TopPanelState)animationController.GetInteger("state");
			SetState(state);
			walletController.Init();
			PreloadImages();
		}

		public void OnPauseButton()
		{
			if(onPauseButton != null)
				onPauseButton();
		}

		public void OnGoToTopButton()
		{
		}

		/// <summary>
		/// The guard skips SetState when the panel is already in the requested state, which avoids
		/// repeating the music switch and the main-state Init or Terminate.
		/// </summary>
		public void SetGameState()
		{
			if(state != TopPanelState.Game)
				SetState(TopPanelState.Game);
		}

		public void SetMainState()
		{
			if(state != TopPanelState.Main)
				SetState(TopPanelState.Main);
		}

		void SetState(TopPanelState state)
		{
			// Pop-up notifications are active only in Main. Leaving Main terminates the main-state
			// controller, which stops its per-second tick, and re-entering Main calls Init again.
			popUpNotificationsCtrl.IsActive = state == TopPanelState.Main;
			this.state = state;
			soundManager.SwitchMusic(state == TopPanelState.Main ? inMenuMusic : inGameMusic);
			animationController.SetInteger("state", (int)state);
			if(state == TopPanelState.Main)
				mainStateController.Init();
			else
				mainStateController.Terminate();
		}

		void PreloadImages()
		{
			List<string> urls = new List<string>();
			
			List<Timeline.TimelineScenario.PhotoConfig> photoConfigs = Timeline.ConfigService.GetTimelinePhotos();
			List<string> addedPhotoIds = Timeline.DataService.GetPhotoContentIds();
			// For each list, every already-added photo is queued, plus up to 12 not-yet-added ones
			// in config order. For example, configs A (added), B, C (added), D queue all four and
			// leave attempts at 10. Once attempts reaches 0, only added photos are still queued.
			int attempts = 12;
			foreach (Timeline.TimelineScenario.PhotoConfig config in photoConfigs)
			{
				if(addedPhotoIds.Contains(config.selfieId) || attempts > 0)
				{
					Selfies.SelfieConfig cfg = Selfies.ConfigService.GetConfig(config.selfieId);
					urls.Add(cfg.LargeImageUrl);
					if(!addedPhotoIds.Contains(config.selfieId))
						attempts--;
				}
			}
			
			List<Timeline.TimelineScenario.PhotoOfYouConfig> photoOfYouConfigs = Timeline.ConfigService.GetTimelinePhotosOfYou();
			List<string> addedPhotoOfYouIds = Timeline.DataService.GetPhotoOfYouContentIds();
			attempts = 12;
			foreach (Timeline.TimelineScenario.PhotoOfYouConfig config in photoOfYouConfigs)
			{
				if(addedPhotoOfYouIds.Contains(config.selfieId) || attempts > 0)
				{
					Selfies.SelfieConfig cfg = Selfies.ConfigService.GetConfig(config.selfieId);
					urls.Add(cfg.LargeImageUrl);
					if(!addedPhotoOfYouIds.Contains(config.selfieId))
						attempts--;
				}
			}
			
			// The list is reversed before loading, so photos of you are requested first, starting
			// from the end of their config list.
			urls.Reverse();

			foreach (string url in urls)
			{
				RalmeNex.AssetBundles.Loader.BundleLoader.Instance.Load(RalmeNex.AssetBundles.Loader.BundleLoadRequest.FromCacheOrDownload(url));
			}
		}
	}
}
