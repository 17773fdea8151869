/*
 * Builds the list of ball entries a tutorial screen shows. With no level id it lists ball types
 * from the levels of all unlocked selfies. With a level id it lists that level's ball types that
 * do not occur in any level of a selfie with like attempts, minus the excluded types. Each entry
 * resolves its localized texts and a bundle sprite icon. Refresh and Dispose release those icons
 * before the list is rebuilt or emptied.
 */
using System.Collections.Generic;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Boosters;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.Tutorial.UITutorial
{
    public class TutorialBallsViewModel
    {
        /// <summary>
        /// Ball types that GetNewBallsInLevel never reports as new. Currently this is only Default.
        /// </summary>
        public static readonly List<BallType> excludeNewBalls = new List<BallType>(
        new[]
        {
            BallType.Default
        });
        
        public TutorialBallsViewModel(string levelId)
        {
            Balls = new List<TutorialBallViewModel>();
            Refresh(levelId);
        }

        public string Title { get; private set; }
        public List<TutorialBallViewModel> Balls { get; private set; }
        public bool IsAnyBalls { get { return Balls.Count > 0;}}

        public void Refresh(string levelId)
        {
            // Disposing first releases the previous entries' icons and empties Balls, so repeated
            // Refresh calls replace the entries rather than append to them.
            Dispose();
            var balls = string.IsNullOrEmpty(levelId) ? GetAvailableBalls() : GetNewBallsInLevel(levelId);
            foreach (var ball in balls)
            {
                Balls.Add(new TutorialBallViewModel(ball));
            }

            // Uses the same empty-id test as the list choice above, so the title always matches
            // which list was built.
            Title = string.IsNullOrEmpty(levelId)
                ? LocalizationManager.GetTranslation("UITutorial_Bonuses_Title")
                : LocalizationManager.GetTranslation("UITutorial_NewBonuses_Title");
        }

        public void Dispose()
        {
            foreach (var ball in Balls)
            {
                ball.Dispose();
            }
            Balls.Clear();
        }
        
        private List<BallType> GetNewBallsInLevel(string levelId)
        {
            //get balls in level
            var ballsInLevel = Levels.ConfigService.GetBallTypesInLevels(new List<string> { levelId }, true);
            //get balls previously defeated
            var selfieIdsWithLikeAttempts = Selfies.DataService.GetSelfieIdsWithLikeAttempts();
            // Levels belonging to selfies the player already has like attempts on. Ball types
            // found in them count as seen before.
            var levelIdsWithLikeAttempts = Selfies.ConfigService.GetLevelIdsForSelfies(selfieIdsWithLikeAttempts);
            var prevDefeatedBalls = Levels.ConfigService.GetBallTypesInLevels(levelIdsWithLikeAttempts, true);
            //return balls in level which were not defeated earlier
            var newBalls = new List<BallType>();
            foreach (var ball in ballsInLevel)
            {
                // Example: the level has Default, A and B, and earlier levels contain A. Then A is
                // dropped as seen, Default is dropped as excluded, and only B is returned.
                if (!prevDefeatedBalls.Contains(ball) && !excludeNewBalls.Contains(ball))
                {
                    newBalls.Add(ball);
                }
            }
            return newBalls;
        }
        
        private List<BallType> GetAvailableBalls()
        {
            var selfieIds = Selfies.DataService.GetUnlockedSelfieIds();
            var levelIds = Selfies.ConfigService.GetLevelIdsForSelfies(selfieIds);
            return Levels.ConfigService.GetBallTypesInLevels(levelIds, true);
        }
        
    }

    /// <summary>
    /// One tutorial entry. Its title and description are looked up once at construction, from terms
    /// keyed by the ball type's integer value. The icon is a bundle sprite built from the booster
    /// image id and path.
    /// </summary>
    public class TutorialBallViewModel
    {
        public TutorialBallViewModel(BallType ballType)
        {
            Id = ballType;
            Title = LocalizationManager.GetTranslation(Terms.Get_Tutorial_Bonus_Title((int)Id));
            Description = LocalizationManager.GetTranslation(Terms.Get_Tutorial_Bonus_Description((int)Id));
            Icon = new AssetBundles.BundleSprite(Boosters.ConfigService.GetBoosterImageId(Id), Boosters.ConfigService.GetBoosterImagePath(Id), null);
        }

        public BallType Id { get; private set; }
        
        public string Title { get; private set; }
        
        public string Description { get; private set; }
        
        public AssetBundles.BundleSprite Icon { get; private set; }

        /// <summary>
        /// Releases the icon sprite. The list model calls this from its own Dispose.
        /// </summary>
        public void Dispose()
        {
            Icon.Dispose();
        }
    }
}
