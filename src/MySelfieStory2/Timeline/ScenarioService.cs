/*
 * Decides which timeline photos and photos of you the player receives, reading configs from
 * ConfigService and writing through DataService. Ordinary photos unlock by follower threshold.
 * Photos of you come one at a time: the singleton holds one pending NextPhotoOfYou, built from the
 * first config that has no stored record. Its ball list must be emptied by unlocked balls and its
 * activation time must pass before UpdatePhotoOfYou stores it and picks the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.RealTime;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class ScenarioService
    {
        private static ScenarioService instance;
        /// <summary>
        /// Null when every photo-of-you config already has a stored record.
        /// </summary>
        private NextPhotoOfYou nextPhotoOfYou;
        /// <summary>
        /// Filled only through AddUnlockedBalls and kept only in memory, so it starts empty each
        /// time the singleton is created.
        /// </summary>
        private List<BallType> unlockedBalls = new List<BallType>();

        /// <summary>
        /// Creating the singleton already reads DataService and the configs to choose the pending
        /// photo of you.
        /// </summary>
        private ScenarioService()
        {
            RefreshNextPhotoOfYou();
        }
        
        private static ScenarioService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ScenarioService();
                }

                return instance;
            }
        }

        /// <summary>
        /// Adds every config whose threshold is at most followersCount; with thresholds 0, 100 and
        /// 500 and 120 followers, the first two are added. TryAddPhoto rejects ids it already has,
        /// so calling this again adds nothing new.
        /// </summary>
        public static void UpdatePhotos(int followersCount)
        {
            List<TimelineScenario.PhotoConfig> photoConfigs = ConfigService.GetTimelinePhotos();
            foreach (TimelineScenario.PhotoConfig config in photoConfigs)
            {
                if (config.followersCount <= followersCount)
                {
                    DataService.TryAddPhoto(config.id);
                }
            }
        }

        /// <summary>
        /// Picks the first config, in config order, that has no stored record; follower thresholds
        /// are not checked here.
        /// </summary>
        public static bool TryGetNextPhoto(out int photoId)
        {
            List<int> photosIds = DataService.GetPhotosIds();
            List<TimelineScenario.PhotoConfig> configs = ConfigService.GetTimelinePhotos();
            foreach (TimelineScenario.PhotoConfig config in configs)
            {
                if (!photosIds.Contains(config.id))
                {
                    photoId = config.id;
                    return true;
                }
            }

            photoId = 0;
            return false;
        }

        public static void UpdatePhotoOfYou()
        {
            if (Instance.nextPhotoOfYou == null)
            {
                return;
            }
            NextPhotoOfYou nextPhoto = Instance.nextPhotoOfYou;
            // Going from the end means each removal shifts only the indices that have already been
            // visited.
            for(int i = nextPhoto.includedBalls.Count - 1; i >= 0; i--)
            {
                if (Instance.unlockedBalls.Contains(nextPhoto.includedBalls[i]))
                {
                    nextPhoto.includedBalls.Remove(nextPhoto.includedBalls[i]);
                }
            }
            if (nextPhoto.includedBalls.Count == 0)
            {
                // Both conditions must hold: every required ball unlocked and the activation tick
                // reached.
                if (nextPhoto.activationTime <= RealDateTime.UtcNow.Ticks)
                {
                    // The selfie is added only if the photo-of-you record was new, because &&
                    // stops early, and content is attached only when both adds succeed. The
                    // refresh runs in every case, and since the id is now stored, the next config
                    // is chosen.
                    if (DataService.TryAddPhotoOfYou(nextPhoto.id) && 
                        RalmeNex.MySelfieStory2.Selfies.DataService.TryAddSelfie(nextPhoto.contentId))
                    {
                        DataService.TrySetPhotoOfYouContent(nextPhoto.id, nextPhoto.contentId);
                    }
                    
                    Instance.RefreshNextPhotoOfYou();
                }
            }
        }
        
        /// <summary>
        /// Returns ticks only once the ball list is empty; 0 means either nothing is pending or
        /// balls are still needed. The list shrinks only inside UpdatePhotoOfYou, so an unlock
        /// shows up here only after that call.
        /// </summary>
        public static long GetNextPhotoActivationTime()
        {
            if (Instance.nextPhotoOfYou == null)
            {
                return 0;
            }

            if (Instance.nextPhotoOfYou.includedBalls.Count == 0)
            {
                return Instance.nextPhotoOfYou.activationTime;
            }
            return 0;
        }

        /// <summary>
        /// Ignores balls that are already in the list, so unlockedBalls holds each type at most
        /// once.
        /// </summary>
        public static void AddUnlockedBalls(List<BallType> balls)
        {
            foreach (BallType ball in balls)
            {
                if (!Instance.unlockedBalls.Contains(ball))
                {
                    Instance.unlockedBalls.Add(ball);
                }
            }
        }

        private void RefreshNextPhotoOfYou()
        {
            List<int> photosOfYouIds = DataService.GetPhotosOfYouIds();
            List<TimelineScenario.PhotoOfYouConfig> configs = ConfigService.GetTimelinePhotosOfYou();
            foreach (TimelineScenario.PhotoOfYouConfig config in configs)
            {
                if (!photosOfYouIds.Contains(config.id))
                {
                    nextPhotoOfYou = new NextPhotoOfYou();
                    nextPhotoOfYou.id = config.id;
                    nextPhotoOfYou.contentId = config.selfieId;
                    // The delay is counted from the latest stored photo of you: timeMinutes 30 and
                    // a last time T give T plus 30 × 600,000,000 ticks. With none stored, the base
                    // is 0, so the time is already in the past.
                    nextPhotoOfYou.activationTime = TimeSpan.TicksPerMinute * config.timeMinutes + DataService.GetLastPhotoOfYouActivationTime();
                    string levelId = RalmeNex.MySelfieStory2.Selfies.ConfigService.GetLevelIdForSelfie(config.selfieId);
                    // The balls required are those of the single level that the selfie maps to.
                    nextPhotoOfYou.includedBalls = RalmeNex.MySelfieStory2.Levels.ConfigService.GetBallTypesInLevels(new List<string>{levelId}, false);
                    return;
                }
            }
            nextPhotoOfYou = null;
        }

        /// <summary>
        /// A mutable copy of one config; UpdatePhotoOfYou removes entries from includedBalls as
        /// balls are unlocked.
        /// </summary>
        private class NextPhotoOfYou
        {
            public int id;
            public string contentId;
            public List<BallType> includedBalls;
            public long activationTime;
        }
    }
}
