/*
 * Tracks a level's remaining steps, score, rating and task counters and derives an InProgress,
 * Completed or Failed state from them. Every change to Steps, Score or RatingIndex recalculates
 * that state before raising its own event. UpdateTasks also recalculates it after counting a ball.
 * Once Completed, the state is locked, so PlayOn and AddSteps can only revive a Failed level.
 */
using RalmeNex.MySelfieStory2.Levels;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class GameProgress
    {
        public enum ProgressState
        {
            InProgress,
            Completed,
            Failed,
        }

        public event Action<GameProgress> onStateUpdated;
        public event Action<GameProgress> onStepChanged;
        public event Action<GameProgress, int> onScoreChanged;
        public event Action<int> onRatingChanged;

        private ProgressState state;
        private int steps;
        private int score;
        private int ratingIndex;

        public GameProgress(LevelConfig config)
        {
            this.Config = config;
            this.Tasks = new List<LevelTask>();
            foreach (var item in Config.Tasks)
            {
                this.Tasks.Add(new LevelTask(item));
            }
            // Goes through the Steps setter, so state is evaluated here only when StepsCount is
            // nonzero.
            Steps = Config.StepsCount;
        }

        public ProgressState State
        {
            get { return state; }
            private set
            {
                // Once Completed, every later assignment is ignored.
                if (state != value && state != ProgressState.Completed)
                {
                    this.state = value;
                    onStateUpdated?.Invoke(this);
                }
            }
        }
        public List<LevelTask> Tasks { get; private set; }
        public int Steps
        {
            get { return steps; }
            private set
            {
                // State is refreshed before onStepChanged fires, so listeners read the new state.
                if (steps != value)
                {
                    steps = value;
                    UpdateState();
                    onStepChanged?.Invoke(this);
                }
            }
        }
        public int Score
        {
            get { return score; }
            private set
            {
                if (score != value)
                {
                    score = value;
                    UpdateState();
                    onScoreChanged?.Invoke(this, score);
                }
            }
        }
        public int RatingIndex
        {
            get { return ratingIndex; }
            private set
            {
                if (ratingIndex != value)
                {
                    ratingIndex = value;
                    UpdateState();
                    onRatingChanged?.Invoke(ratingIndex);
                }
            }
        }
        public float RatingProgress
        {
            get { return Config.GetRatingProgress(Score); }
        }
        public float LevelProgress
        {
            get
            {
                // Rating progress counts as one extra task: rating 0.6 with tasks at 1 and 0.5
                // gives (0.6 + 1 + 0.5) / 3 = 0.7.
                var taskCount = Tasks.Count + 1;
                var progress = RatingProgress;
                foreach (var item in Tasks)
                {
                    progress += item.Progress;
                }
                return progress / taskCount;
            }
        }
        public bool AllTasksIsCompleted
        {
            get
            {
                foreach (var task in Tasks)
                {
                    if (!task.IsCompleted)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        private LevelConfig Config { get; set; }
        
        private void UpdateState()
        {
            // Without tasks the result is decided only when steps run out: Completed if any rating
            // was reached, else Failed.
            if (Tasks.Count == 0)
            {
                if (Steps <= 0)
                {
                    State = (RatingIndex > 0) ? ProgressState.Completed : ProgressState.Failed;
                }
                else
                {
                    State = ProgressState.InProgress;
                }
            }
            else
            {
                // With tasks the level completes as soon as all tasks are done and a rating is
                // reached, even with steps left.
                if (AllTasksIsCompleted && RatingIndex > 0)
                {                
                    State = ProgressState.Completed;
                }
                else
                {
                    State = (Steps > 0) ? ProgressState.InProgress : ProgressState.Failed;
                }
            }
        }

        public bool IsPlaying
        {
            get
            {
                return Tasks.Count == 0 ? !IsFinished : !(IsCompleted || IsFinished);
            }
        }
        public bool IsCompleted
        {
            get
            {
                return RatingIndex > 0 && AllTasksIsCompleted;
            }
        }
        public bool IsFinished
        {
            get
            {
                return Steps <= 0;
            }
        }

        public void AddScore(int value)
        {
            if (value <= 0)
            {
                return;
            }
            Score += value;
            // The Score setter judged state with the old rating; this assignment judges it again
            // with the new one.
            RatingIndex = Config.GetRating(Score);
        }

        public void UpdateTasks(Ball ball)
        {
            foreach (var task in Tasks)
            {
                task.UpdateTask(ball);
            }
            UpdateState();
        }

        public void NextStep()
        {
            // Stops at zero, so this path never makes steps negative.
            if (Steps <= 0)
            {
                return;
            }
            ChangeSteps(-1);
        }

        public void AddSteps(int count)
        {
            // A negative count becomes 0, which leaves Steps unchanged and raises no event.
            ChangeSteps(Mathf.Clamp(count, 0, int.MaxValue));
        }

        public int PlayOnActivatedCount { get; private set; }
        public void PlayOn()
        {
            PlayOnActivatedCount++;
            // Step-counted levels get 5 more steps; other levels get 10.
            ChangeSteps(Config.StepsType == LevelBaseConfig.LevelStepsType.Taps ? 5 : 10);
        }

        private void ChangeSteps(int count)
        {
            Steps += count;
        }
    }
}
