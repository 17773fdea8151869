/*
 * Shows a pause screen over a running balls game and reports the player's choice to resume or give
 * up. InitWithGame refreshes a view model that is created once and then reused, fills the target
 * panel, stores the callback and pushes the screen. The buttons record the choice and go back, and
 * the callback receives that choice only after the screen has disappeared.
 */
using System;
using RalmeNex;
using UnityEngine;
using RalmeNex.MySelfieStory2.Advertisment;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.UI;
using TMPro;
using RalmeNex.Localization;

namespace RalmeNex.MySelfieStory2.UI
{
	public class QuitGameViewController : UIViewController {

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI giveUpBtnLabel;
		public TextMeshProUGUI resumeBtnLabel;


		public BallsGame.GamePauseViewModel ViewModel { get; private set; }
		private Action<bool> quitCallBack;

		public GameTargetPanelView targetPanelView;
		public RatingProgressView ratingView;
        public BonusDescriptionViewController ballsViewController;

		public void InitWithGame (Game game, Action<bool> callback)
		{
			if (ViewModel == null)
				ViewModel = new GamePauseViewModel ();
			ViewModel.Refresh (game);
			quitCallBack = callback;
			// Reset here so that a pause closed without either button reports resume.
			IsQuit = false;

			targetPanelView.SetupTasks (ViewModel.Tasks);
			targetPanelView.ShowTasks (ViewModel.Tasks.Count > 0);
			targetPanelView.ShowTargetScore (true);
			targetPanelView.UpdateTargetScore (ViewModel.TargetScoreText);

			NavigationController.Push (this);
		}

		public override void ViewWillAppear ()
		{
			titleLabel.text = LocalizationManager.GetTranslation ("Game_Pause_Title");
			giveUpBtnLabel.text = LocalizationManager.GetTranslation ("GiveUp_Button_Label");
			resumeBtnLabel.text = LocalizationManager.GetTranslation ("Resume_Button_Label");

			base.ViewWillAppear ();
			ratingView.UpdateValues (ViewModel.RatingProgress);
		}

		public void OnResumeBtn ()
		{
			IsQuit = false;
			Back ();
		}

		public void OnQuitBtn ()
		{
			IsQuit = true;
			Back ();
		}

        public void OnHelpBtn()
        {
            ballsViewController.Init(null);
        }

		private bool IsQuit;

		public override void ViewDidDisappear ()
		{
			base.ViewDidDisappear ();
			if (quitCallBack != null) {
				quitCallBack (IsQuit);
				// Cleared after one call so a later disappearance does not report the choice
				// again.
				quitCallBack = null;
			}
		}

	}
}
