/*
 * Runs one level for a selfie. InitWithSelfieId creates the Game from a prefab, builds a
 * LevelResult from the selfie's saved likes and rating, shows the background and pushes the
 * screen. ViewWillAppear wires the game, score, booster and top-panel events. ViewDidAppear shows
 * the bonus description, whose callback starts the game. A win or a failure records an attempt and
 * opens the publish screen after two seconds. ViewDidDisappear unhooks everything, destroys the
 * Game and clears SelfieId. An empty SelfieId means there is no game, and all of this work is
 * skipped.
 */
using Firebase.Analytics;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.UI;
using UnityEngine;
using RalmeNex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.UI
{
    public class GameViewController : UIViewController
    {
        public Game Game { get; private set; }
        public string SelfieId { get; private set; }

        public Game gamePrefab;
        public TopPanelController topPanelController;
        public ScoreMultiplierBarView scoreMultiplierBarView;
        public InGameBoostersController boostersController;
        public BoosterInGamePanelView boostersPanelView;
        public TutorialController tutorial;
        public QuitGameViewController quitController;
        public PlayOnViewController playOnController;
        public SelfieDetailsViewController publishShotViewController;
        public BonusDescriptionViewController bonusesViewController;

        /// <summary>
        /// Built in InitWithSelfieId from the level config and the selfie's likes and rating. The
        /// Win case stores the score and attraction in it, and it is then handed to the publish
        /// screen.
        /// </summary>
        private LevelResult levelResult;
        /// <summary>
        /// Cleared when NextScreen starts, so Back does nothing during the two-second wait before
        /// the result screen.
        /// </summary>
        bool backEnabled = true;

        public void InitWithSelfieId(string selfieId)
        {
            SelfieId = selfieId;

            SelfieConfig config = Selfies.ConfigService.GetConfig(selfieId);

            Game = UnityEngine.Object.Instantiate(gamePrefab, Vector3.zero, Quaternion.identity);

            Game.Init(Selfies.ConfigService.GetLevelIdForSelfie(selfieId));

            SelfieData data = Selfies.DataService.GetSelfieData(SelfieId);
            // The number of like entries in the saved data, passed to LevelResult alongside the
            // total likes count and the rating.
            int numLikesByMe = data.likes.Count;
            levelResult = new LevelResult(Game.LevelConfig, Selfies.DataService.GetLikesCountForSelfieData(data), Selfies.DataService.GetRatingForSelfieData(data), numLikesByMe);

            Game.backgroundView.Show(new BundleSprite(config.ImageId, config.LargeImageUrl, config.SmallImageUrl));

            NavigationController.Push(this);
        }

		public override void ViewWillAppear ()
		{
            // Re-enabled here because NextScreen switches it off for the rest of a level.
            backEnabled = true;
			base.ViewWillAppear ();
            if(string.IsNullOrEmpty(SelfieId))
            {
                return;
            }
            Game.onStateUpdated += GameStateUpdatedHandler;
            Game.Progress.onScoreChanged += HandleonScoreChanged;
            boostersPanelView.Close();
            boostersPanelView.onShowStateChanged += BoostersPanelShowStateChangedHandler;
            
            
            topPanelController.gameStateController.InitWithSelfieAndGame(SelfieId, Game);
            topPanelController.onPauseButton += OnPauseBtnHandler;
            topPanelController.SetGameState();
            scoreMultiplierBarView.Setup(Game.ScoreMultiplier);
            boostersController.Init(Game);
		}

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // With no selfie set there is no Game to start.
            if(string.IsNullOrEmpty(SelfieId))
            {
                return;
            }
            // Starting the game, logging the level start and, when the previous rating is 0,
            // starting the tutorial all wait until the bonus description screen calls back.
            bonusesViewController.Init(levelResult.LevelConfig.LevelId, () => { Game.StartGame(); ExternalAnalytics.LogLevelStart(levelResult.LevelConfig.LevelId, levelResult.Attempts, levelResult.PreviousRating); if(levelResult.PreviousRating == 0) { tutorial.InitWithGame(Game); } });
            
        }

        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();
            // Stopped before the screen leaves, while Game still exists; ViewDidDisappear destroys
            // it.
            tutorial.Terminate();
        }

        public override void ViewDidDisappear()
        {
            // With no selfie set ViewWillAppear wired nothing, so there is nothing to undo.
            if(string.IsNullOrEmpty(SelfieId))
            {
                base.ViewDidDisappear();
                return;
            }
            topPanelController.onPauseButton -= OnPauseBtnHandler;
            topPanelController.gameStateController.Terminate();
            topPanelController.SetMainState();

            boostersPanelView.onShowStateChanged -= BoostersPanelShowStateChangedHandler;
            
            boostersController.Terminate();
            

            Game.onStateUpdated -= GameStateUpdatedHandler;
            Game.Progress.onScoreChanged -= HandleonScoreChanged;
            Game.backgroundView.Hide();
            // Destroying the instance and clearing Game and SelfieId means the next showing needs
            // a fresh InitWithSelfieId.
            UnityEngine.Object.Destroy(Game.gameObject);
            Game = null;
            SelfieId = null;
            base.ViewDidDisappear();
        }

        public override void Back()
        {
            if(!backEnabled) { return; }
            // With no selfie set there is no Game to pause; back just leaves.
            if(string.IsNullOrEmpty(SelfieId)) { base.Back(); return; }
            // The pause state is remembered so that cancelling the quit dialog restores it. For
            // example, pressing back while the boosters panel has paused the game leaves it paused
            // after cancelling.
            bool wasPaused = Game.IsPaused;
            Game.Pause(true);
            quitController.InitWithGame(
                Game,
                (isQuit) =>
                {
                    if (!isQuit)
                    {
                        Game.Pause(wasPaused);
                    }
                    else
                    {
                        // Quitting unpauses the game, defeats it and logs a quit rather than a
                        // fail.
                        Game.Pause(false);
                        Game.Defeat();
                        ExternalAnalytics.LogLevelQuit(levelResult.LevelConfig.LevelId, levelResult.Attempts, levelResult.PreviousRating);
                    }
                }
            );
        }

        void OnPauseBtnHandler()
        {
            Back();
        }

        void GameStateUpdatedHandler(Game game)
        {
            // NeedMoreSteps offers a chance to play on. Win and Failed each record a collect-likes
            // attempt (Failed with score and rating index 0) and both move on through NextScreen.
            // Other states are ignored.
            switch(game.State)
            {
                case Game.GameState.NeedMoreSteps:
                    OnStepsFinished(game);
                    break;
                case Game.GameState.Win:
                    Selfies.DataService.TryAddCollectLikesAttempt(SelfieId, game.Progress.Score, game.Progress.RatingIndex);
                    levelResult.SetResult(game.Progress.Score, Selfies.ConfigService.GetAttractionForSelfieRating(SelfieId, game.Progress.RatingIndex));
                    ExternalAnalytics.LogLevelComplete(levelResult.LevelConfig.LevelId, levelResult.Attempts, levelResult.Rating, levelResult.PreviousRating, levelResult.LikesCount);
                    // Started by name, so the coroutine method must keep the name NextScreen.
                    StartCoroutine("NextScreen");
                    break;

                case Game.GameState.Failed:
                    Selfies.DataService.TryAddCollectLikesAttempt(SelfieId, 0, 0);

                    StartCoroutine("NextScreen");
                    break;
            }
        }

        private void HandleonScoreChanged(GameProgress progress, int score)
        {
            scoreMultiplierBarView.UpdateBar(Game.ScoreMultiplier);
        }

        void BoostersPanelShowStateChangedHandler(bool shown) {
            Game.Pause(shown);
        }

        void OnStepsFinished(Game game)
        {
            // The game is unpaused before the play-on screen shows. Its callback unpauses again
            // and, if the player quits, defeats the game and logs a level fail.
            game.Pause(false);
            playOnController.InitWithGame(game, (isQuit) =>
            {
                game.Pause(false);
                if(isQuit)
                {
                    game.Defeat();
                    ExternalAnalytics.LogLevelFail(levelResult.LevelConfig.LevelId, levelResult.Attempts, levelResult.PreviousRating);
                }
            });
        }

        IEnumerator NextScreen()
        {
            backEnabled = false;
            // WaitForSeconds counts scaled game time, so this delay depends on Time.timeScale.
            yield return new WaitForSeconds(2.0f);
            publishShotViewController.InitWithSelfieAndLevelResult(SelfieId, levelResult);
        }
    }
}
