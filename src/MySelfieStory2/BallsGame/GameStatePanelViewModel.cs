/*
 * Adapts a running Game's progress for the in-game status panel and relays its change events to
 * the panel's own callbacks. Refresh binds the model to a selfie and a game: it reads the selfie's
 * stored like count as the highscore, chooses the steps format, and subscribes to progress and
 * task events. Dispose removes those subscriptions and clears the binding. Refresh disposes any
 * previously bound game first, so the handlers are never left attached to an old game.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
	public class GameStatePanelViewModel
	{
		public const string TAPS_STEPS_TEXT_FORMAT = "{0}<line-height=35%>\n<size=40%>{1}</size>";
		public const string SECONDS_STEPS_TEXT_FORMAT = "{0:D2}:{1:D2}";

		public Action<GameStatePanelViewModel> onScoreUpdated;
		public Action<GameStatePanelViewModel> onStepsUpdated;
		public Action<LevelTask, GameStatePanelViewModel> onTaskUpdated;

		public GameStatePanelViewModel(){}
		public GameStatePanelViewModel(string selfieId, Game game)
		{
			Refresh (selfieId, game);
		}

		public string SelfieId {get; private set; }
		public Game Game { get; private set; }
		public int Highscore { get; private set; }

		/// <summary>
		/// Until the bronze threshold is reached, the target is that threshold. After that it is
		/// the higher of the highscore and the current score; for example, highscore 120 and score
		/// 90 give 120.
		/// </summary>
		public int TargetScore { get { return RatingProgress >= 1 ? Mathf.Max(Highscore, Score) : Game.LevelConfig.LevelLikes.bronzeLikeScore; } }
		public string TargetScoreText { get { return string.Format (Localization.LocalizationManager.GetTranslation ("Game_TargetScore_Format"), TargetScore); } }

		public int Steps { get { return Game.Progress.Steps; } }
		public int Score { get { return Game.Progress.Score; } }
		public float RatingProgress { get { return Game.Progress.RatingProgress; } }
		public List<LevelTask> Tasks { get { return Game.Progress.Tasks; } }

		public string StepsText { get { 
				if (Game.IsTimeGame)
				{
					var seconds = Steps % 60;
					// Time games treat Steps as seconds, so 125 is shown as 02:05.
					var minutes = Mathf.FloorToInt ((float)Steps / 60);
					return string.Format (StepsTextFormat, minutes, seconds);
				} 
				return string.Format (StepsTextFormat, Steps); 
			} 
		}

		string StepsTextFormat { get; set; }

		public void Refresh (string selfieId, Game game) {
			if (Game != null) {
				Dispose ();
			}

			SelfieId = selfieId;
			Game = game;
			Highscore = Selfies.DataService.GetLikesCountForSelfieData(Selfies.DataService.GetSelfieData(SelfieId));
			// For tap games the translated label is inserted once, leaving a format whose only
			// open slot is {0} for the remaining steps.
			StepsTextFormat = Game.IsTimeGame ? SECONDS_STEPS_TEXT_FORMAT : string.Format(TAPS_STEPS_TEXT_FORMAT, "{0}", Localization.LocalizationManager.GetTranslation ("Game_LeftSteps_Label"));

			Game.Progress.onStepChanged += OnStepsUpdatedHandler;
			Game.Progress.onScoreChanged += OnScoreUpdatedHandler;

			// Subscribes only to the tasks present at this moment.
			foreach (LevelTask task in Tasks) {
				task.onTaskUpdated += OnTaskUpdatedHandler;
			}
		}

		public void Dispose()
		{
			// Must be called only while a game is bound, because it reads Game.Progress and Tasks.
			Game.Progress.onStepChanged -= OnStepsUpdatedHandler;
			Game.Progress.onScoreChanged -= OnScoreUpdatedHandler;

			foreach (LevelTask task in Tasks) {
				task.onTaskUpdated -= OnTaskUpdatedHandler;
			}

			Game = null;
			SelfieId = string.Empty;
		}

		void OnStepsUpdatedHandler(GameProgress progress)
		{
			if (onStepsUpdated != null) {
				onStepsUpdated (this);
			}
		}

		void OnScoreUpdatedHandler(GameProgress progress, int score)
		{
			if (onScoreUpdated != null) {
				onScoreUpdated (this);
			}
		}

		void OnTaskUpdatedHandler(LevelTask task)
		{
			if (onTaskUpdated != null) {
				onTaskUpdated (task, this);
			}
		}
	}
}
