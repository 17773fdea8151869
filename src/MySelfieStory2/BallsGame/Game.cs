/*
 * Runs one level of the ball game as a state machine that follows GameProgress. Init loads the
 * level config, creates Combo, ScoreMultiplier and GameProgress and subscribes to their events and
 * to touches. StartGame fills the cup and enters Playing. Touches start combos whose activated
 * items feed score, tasks and the multiplier into GameProgress, and its state changes move the
 * game on. On completion the game detonates bonus balls, turns leftover steps into new bonus
 * balls, detonates those, and ends in Win. Each phase is a coroutine started by the State setter
 * that exits once State moves on.
 */
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Boosters;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class Game : MonoBehaviour
    {
        public enum GameState
        {
            Prewarm,
            Playing,
            BonusActiving,
            StepAward,
            NeedMoreSteps,
            Win,
            Failed,
        }

        // Main game's objects
        public BundleSpriteRendererView backgroundView;
        public CupController cupController;
        public InputController inputController;
        public BallPrefabsConfig ballPrefabs;

        // Game state-machine logic
        private GameState state;
        /// <summary>
        /// Raised from inside the State setter after a real change; GameController uses it to spawn
        /// step-award, win and fail effects.
        /// </summary>
        public System.Action<Game> onStateUpdated;
        public System.Action<Combo, Game> onComboActiveStateUpdated;

        public LevelConfig LevelConfig { get; private set; }
        public Combo Combo { get; private set; }

        public bool IsTimeGame { get { return LevelConfig.StepsType == LevelBaseConfig.LevelStepsType.Seconds; } }

        public GameState State
        {
            get { return state; }
            // Repeated assignments are ignored, so each phase coroutine starts only once per entry
            // into its state.
            private set
            {
                if (value != state)
                {
                    this.state = value;

                    // StartCoroutine runs a coroutine up to its first yield before returning, so
                    // SpawnStepBonuses can set Win within this call when no steps remain.
                    switch (state)
                    {
                        case GameState.Playing:
                            {
                                if (IsTimeGame)
                                {
                                    StartCoroutine(NextTimeStep());
                                }
                                break;
                            }

                        case GameState.BonusActiving:
                            {
                                StartCoroutine(ActivateFinishBonuses());
                                break;
                            }

                        case GameState.StepAward:
                            {
                                StartCoroutine(SpawnStepBonuses());
                                break;
                            }
                    }

                    // When a coroutine started above has already moved State on, this notification
                    // is skipped. In that case the nested setter has reported Win, and StepAward
                    // is never reported.
                    if (state == value)
                    {
                        onStateUpdated?.Invoke(this);
                    }
                }
            }
        }
        public ScoreMultiplier ScoreMultiplier { get; private set; }
        public GameProgress Progress { get; private set; }
        public bool IsPaused { get; private set; }

        private List<string> activatedBoosters = new List<string>();

        /// <summary>
        /// Must run before StartGame and before GameController.Start, which subscribes to the Combo
        /// and Progress created here.
        /// </summary>
        public void Init(string levelId)
        {
            LevelConfig = Levels.ConfigService.GetConfig(levelId);
            Combo = new Combo();

            // The state field already defaults to Prewarm, the first enum value, so this
            // assignment raises no event.
            State = GameState.Prewarm;
            ScoreMultiplier = new ScoreMultiplier(LevelConfig.ScoreMultiplier);
            // GameProgress sets its step count in its constructor, before the subscriptions below,
            // so that first update is not seen here.
            Progress = new GameProgress(LevelConfig);

            Combo.onComboActiveStateChanged += OnComboStateUpdated;
            Combo.onComboItemActivated += OnBallActivated;
            Progress.onStateUpdated += OnProgressStateUpdatedHandler;
            inputController.onBallTouched += OnBallTouchedHandler;
        }

        public void StartGame()
        {
            SpawnInitialBalls();
            State = GameState.Playing;
        }

        public void Defeat()
        {
            State = GameState.Failed;
        }

        /// <summary>
        /// A time scale of 0 also stalls WaitForSeconds in the step coroutines and makes
        /// Time.deltaTime 0 in UpdateCombo, so the timer and combos freeze.
        /// </summary>
        public void Pause(bool flag)
        {
            IsPaused = flag;
            Time.timeScale = IsPaused ? 0f : 1f;
        }

        public void AddBooster()
        {
            // choose booster randomly
            int i = UnityEngine.Random.Range(0, LevelConfig.AvailableBoosters.Count);
            var booster = LevelConfig.AvailableBoosters[i];

            // try to take new booster
            if (DataService.TrySpendBooster(booster))
            {
                AddBooster(booster);
                // add to used
                activatedBoosters.Add(booster.ToString());
            }
            else
            {
                Debug.Log("Booster is not exist " + booster.ToString());
            }
        }

        public void AddBooster(BallType booster)
        {
            // Passes true, while boosters spent at level start in SpawnInitialBalls pass false.
            ExternalAnalytics.LogBoosterSpent(booster, LevelConfig.LevelId, true);
            // send booster
            cupController.AddBall(ballPrefabs.GetPrefab(booster), LevelConfig.RandomColor);
        }

        /// <summary>
        /// Takes up to BallsInCup prewarm balls, then adds every selected booster the player can
        /// pay for, then default balls up to BallsInCup. With BallsInCup 10, 10 prewarm balls and 2
        /// boosters give 12 balls. With 6 prewarm balls and 1 booster there are 7, so 3 default
        /// balls are added.
        /// </summary>
        private void SpawnInitialBalls()
        {
            List<LevelBalanceConfig.PrewarmBall> initialBalls = new List<LevelBalanceConfig.PrewarmBall>();
            foreach (var ball in LevelConfig.PrewarmBalls)
            {
                if (initialBalls.Count < LevelConfig.BallsInCup)
                {
                    initialBalls.Add(ball);
                }
                else
                {
                    break;
                }
            }

            //Add boosters
            foreach (var booster in LevelConfig.AvailableBoosters)
            {
                // trying to take booster
                if (DataService.IsBoosterSelected(booster) && DataService.TrySpendBooster(booster))
                {
                    // sending logs
                    ExternalAnalytics.LogBoosterSpent(booster, LevelConfig.LevelId, false);

                    // activate booster
                    initialBalls.Add(new LevelBalanceConfig.PrewarmBall(booster, BallColor.AnyColor));

                    // add booster to used
                    activatedBoosters.Add(booster.ToString());
                }
            }
            
            while (initialBalls.Count < LevelConfig.BallsInCup)
            {
                initialBalls.Add(new LevelBalanceConfig.PrewarmBall(LevelConfig.DefaultBallType, BallColor.AnyColor));
            }

            // Ordering by fresh GUIDs shuffles the list, and fixed positions below are then handed
            // out in the shuffled order.
            var randomizedInitialBalls = LevelConfig.RandomizePrewarmBalls ? (from ball in initialBalls orderby Guid.NewGuid() select ball).ToList() : initialBalls;
            for (int i = 0; i < randomizedInitialBalls.Count; i++)
            {
                var initialBall = randomizedInitialBalls[i];
                var prefab = ballPrefabs.GetPrefab(initialBall.ballType);
                var ballColor = initialBall.color == BallColor.AnyColor ? LevelConfig.RandomColor : initialBall.color;
                // The first PrewarmBallsPositions.Count balls take fixed positions. A later ball
                // uses its own offset if it has one, otherwise the cup's default spawn.
                if (LevelConfig.PrewarmBallsPositions.Count > i)
                {
                    var position = LevelConfig.PrewarmBallsPositions[i];
                    cupController.AddBall(prefab, ballColor, position);    
                }
                else if (initialBall.customPositionOffset)
                {
                    cupController.AddBall(prefab, ballColor, initialBall.positionOffset);
                }
                else
                {
                    cupController.AddBall(prefab, ballColor);
                }
            }
        }
        
        /// <summary>
        /// A touch is dropped while paused, outside Playing, during a running combo, or on a ball
        /// that is already activated.
        /// </summary>
        private void OnBallTouchedHandler(Ball ball)
        {
            if (IsPaused || State != GameState.Playing || Combo.IsActive || ball.isActivated)
            {
                return;
            }

            foreach (var item in cupController.balls)
            {
                item.PerformGameChangesOnComboStart(this);
            }

            Combo.NewCombo(ball, ScoreMultiplier.Current);
            // In step-counted levels each combo costs one step; time levels lose steps through
            // NextTimeStep.
            if (!IsTimeGame)
            {
                Progress.NextStep();
            }
        }

        /// <summary>
        /// Only activated balls change the game, tasks and multiplier, but every item's score is
        /// passed on; AddScore ignores values of zero or below.
        /// </summary>
        private void OnBallActivated(ComboItem comboItem)
        {
            if (comboItem.ball.isActivated)
            {
                comboItem.ball.PerformGameChanges(this);
                Progress.UpdateTasks(comboItem.ball);
                ScoreMultiplier.UpdateMultiplier(comboItem.ball);
            }
            Progress.AddScore(comboItem.score);
        }

        /// <summary>
        /// InProgress after a failure, for example after steps are added back, returns the game to
        /// Playing and restarts the timer in time levels.
        /// </summary>
        private void OnProgressStateUpdatedHandler(GameProgress progress)
        {
            switch (progress.State)
            {
                case GameProgress.ProgressState.InProgress:
                    State = GameState.Playing;
                    break;
                case GameProgress.ProgressState.Completed:
                    State = GameState.BonusActiving;
                    break;
                case GameProgress.ProgressState.Failed:
                    // NeedMoreSteps waits until the running combo ends and progress is still
                    // Failed, so a combo in flight can still complete the level.
                    StartCoroutine("NeedMoreStepsWaiting");
                    break;
            }
        }

        private void OnComboStateUpdated(bool isActive)
        {
            if (isActive)
            {
                StartCoroutine(UpdateCombo());
            }
            else
            {
                // needs to cache central ball location
                Vector3 ballLocation = Combo.comboItems[0].ball.GoTransform.position;
                
                // The position is read first because the first item's ball is among the balls
                // removed here.
                cupController.RemoveBalls(Combo.ActivatedBalls);
                
                for (int i=0; i<cupController.balls.Count; i++)
                {
                    cupController.balls[i].PerformGameChangesOnComboFinish(this);
                }

                BallType bonusBallType;
                // If the level defines a reward for this combo's bonus value, that ball appears
                // where the combo's first ball was.
                if (LevelConfig.GetRewardBallType(Combo.BonusCombo, out bonusBallType))
                {
                    var ball = cupController.SpawnBall(ballPrefabs.GetPrefab(bonusBallType), ballLocation, true);
                    ball.SetColor(LevelConfig.RandomColor);
                }

                // spawn special balls
                var specialBalls = LevelConfig.GetSpecialBalls(Progress.Score, Progress.Score - Combo.Score);
                // The special balls depend on the score now and the score before this combo; after
                // a 300-point combo at 1500 these are 1500 and 1200.
                foreach (var item in specialBalls)
                {
                    var color = item.color == BallColor.AnyColor ? LevelConfig.RandomColor : item.color;
                    var prefab = ballPrefabs.GetPrefab(item.ballType);
                    cupController.AddBall(prefab, color);
                }

                // Refills to BallsInCup: 15 balls in a cup of 20 get 5 default balls, and a
                // negative count after overfilling adds none.
                int ballsToSpawn = LevelConfig.BallsInCup - cupController.BallsCount;
                for (int i = 0; i < ballsToSpawn; i++)
                {
                    cupController.AddBall(ballPrefabs.GetPrefab(LevelConfig.DefaultBallType), LevelConfig.RandomColor);
                }

                // Adds one default ball when no ball can be touched, even if the cup is already
                // full.
                if (!cupController.IsAnyTouchableBall)
                {
                    cupController.AddBall(ballPrefabs.GetPrefab(LevelConfig.DefaultBallType), LevelConfig.RandomColor);
                }
            }

            onComboActiveStateUpdated?.Invoke(Combo, this);
        }

        // Game steps logic
        private IEnumerator NextTimeStep()
        {
            // Consumes one step per second of scaled time and stops once State leaves Playing.
            while (State == GameState.Playing)
            {
                yield return new WaitForSeconds(1);
                Progress.NextStep();
            }
        }

        private IEnumerator ActivateFinishBonuses()
        {
            // Each frame without a combo, detonates a random bonus ball and waits a second; when
            // none are left it moves to StepAward.
            while (State == GameState.BonusActiving)
            {
                yield return null;

                if (!Combo.IsActive)
                {
                    // selecting a random bonus
                    var bonusBalls = cupController.BonusBalls;

                    if (bonusBalls.Count > 0)
                    {
                        int index = UnityEngine.Random.Range(0, bonusBalls.Count);
                        Combo.NewCombo(bonusBalls[index], ScoreMultiplier.Current);
                        yield return new WaitForSeconds(1);
                    }
                    else
                    {
                        State = GameState.StepAward;
                        yield break;
                    }
                }
            }
        }

        private IEnumerator SpawnStepBonuses()
        {
            // With no steps left the level is won at once, inside the setter call that started
            // this coroutine.
            if (Progress.Steps == 0)
            {
                State = GameState.Win;
            }

            while (State == GameState.StepAward)
            {
                if (Combo.IsActive)
                {
                    yield return null;
                }

                yield return new WaitForSeconds(0.5f);
                
                // Each remaining step turns a random ball into the steps bonus ball. GameProgress
                // never leaves Completed, so spending steps here cannot fail the level.
                if (Progress.Steps > 0)
                {
                    cupController.ReplaceRandomBall(ballPrefabs.GetPrefab(LevelConfig.StepsBonusBallType));
                    Progress.NextStep();
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    // BonusActiving detonates the balls just placed and then returns to StepAward,
                    // which finds 0 steps and sets Win.
                    State = GameState.BonusActiving;
                }
            }
        }
        
        private IEnumerator NeedMoreStepsWaiting()
        {
            while (true)
            {
                if (!Combo.IsActive && Progress.State == GameProgress.ProgressState.Failed)
                {
                    State = GameState.NeedMoreSteps;
                    yield break;
                }
                yield return null;
            }
        }


        /// <summary>
        /// Ticks the combo with the frame's delta time until it reports inactive; yielding first
        /// skips the frame in which the combo started.
        /// </summary>
        private IEnumerator UpdateCombo()
        {
            while (true)
            {
                yield return null;
                if (!Combo.IsActive)
                {
                    yield break;
                }
                Combo.UpdateCombo(Time.deltaTime);
            }
        }
    }
}
