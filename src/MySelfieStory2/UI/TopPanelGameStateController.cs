/*
 * Shows the in-game top panel. InitWithSelfieAndGame refreshes a view model for the given selfie
 * and game and connects its score, steps and task events to the text fields and the target panel.
 * It then paints the initial values. When the level has tasks, they are shown instead of the
 * target score.
 */
using TMPro;
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;

namespace RalmeNex.MySelfieStory2.UI
{
	public class TopPanelGameStateController : MonoBehaviour
	{
		public GameTargetPanelView targetPanelView;
		public TextMeshProUGUI scoreText;
		public RatingProgressView ratingView;
		public TextMeshProUGUI stepText;
		public GameStatePanelViewModel ViewModel;

		public void InitWithSelfieAndGame(string selfieId, Game game)
		{
			// The view model is created and subscribed only on the first call. Later calls reuse
			// it through Refresh, so the handlers are never added twice.
			if (ViewModel == null)
			{
				ViewModel = new GameStatePanelViewModel();
				ViewModel.onScoreUpdated += UpdateScore;
				ViewModel.onStepsUpdated += UpdateSteps;
				ViewModel.onTaskUpdated += UpdateTask;
			}

			ViewModel.Refresh(selfieId, game);

			targetPanelView.SetupTasks (ViewModel.Tasks);
			targetPanelView.ShowTasks (ViewModel.Tasks.Count > 0);
			targetPanelView.ShowTargetScore (ViewModel.Tasks.Count == 0);

			UpdateSteps (ViewModel);
			UpdateScore (ViewModel);
			// This runs after UpdateScore, so the rating bar starts at zero whatever
			// RatingProgress the view model reports.
			ratingView.UpdateValues (0.0f);
		}

		public void Terminate()
		{
			ViewModel.Dispose ();
		}

		private void UpdateScore(GameStatePanelViewModel viewModel)
		{
			targetPanelView.UpdateTargetScore (viewModel.TargetScoreText);
			scoreText.text = viewModel.Score.ToString ();
			ratingView.UpdateValues (viewModel.RatingProgress);
		}

		private void UpdateSteps(GameStatePanelViewModel viewModel)
		{
			stepText.text = ViewModel.StepsText;
		}

		private void UpdateTask(LevelTask task, GameStatePanelViewModel viewModel)
		{
			targetPanelView.UpdateTask (task);
		}
	}
}
