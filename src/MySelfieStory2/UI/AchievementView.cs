/*
 * Shows one achievement as a recycled table cell. SetVisible binds a view model, fills the labels
 * and icon, draws the current state and progress, and then subscribes to changes. SetInvisible
 * undoes those subscriptions and disposes the view model. Best-photo achievements also show an
 * extra badge and can dim their icon behind a lock.
 */
using RalmeNex.MySelfieStory2.Achievements;
using RalmeNex.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
	public class AchievementView : TableScrollViewCell
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI targetLabel;
		public TextMeshProUGUI rewardLabel;
		public TextMeshProUGUI getRewardBtnLabel;
		public TextMeshProUGUI finishedLabel;

		public BundleSpriteView iconView;
		public ProgressBarView progressBar;

		public GameObject activeView;
		public GameObject finishView;
		public GameObject completedView;
		public GameObject lockView;
		public GameObject bestPhotoView;

		public Color hiddenIconColor;

		public AchievementViewModel ViewModel { get; private set; }

		public override void SetVisible(object data)
		{
			// A cell can be reused without SetInvisible, so the previous view model is disposed
			// here first. Its event handlers are not removed at this point.
			if (ViewModel != null)
			{
				ViewModel.Dispose();
			}
			ViewModel = data as AchievementViewModel;
			if (ViewModel == null)
			{
				// If the data is not an achievement view model, the cell keeps its previous
				// contents and its active state.
				return;
			}

			var bestPhotoAchievement = ViewModel as BestPhotoAchievementViewModel;
			if (bestPhotoAchievement != null)
			{
				HideIcon(bestPhotoAchievement.IsHidden);
				bestPhotoView.SetActive(true);
			}
			else
			{
				bestPhotoView.SetActive(false);
				// HideIcon is always called, so a cell reused from a hidden best-photo achievement
				// gets its white icon back.
				HideIcon(false);
			}

			titleLabel.text = ViewModel.Title;
			descriptionLabel.text = ViewModel.Description;
			rewardLabel.text = ViewModel.RewardLabel;
			getRewardBtnLabel.text = ViewModel.GetRewardButtonLabel;
			finishedLabel.text = ViewModel.FinishedLabel;
			iconView.Show(ViewModel.Icon);

			gameObject.SetActive(true);
			UpdateState(ViewModel);
			UpdateProgress(ViewModel);

			// The first state and progress are drawn directly, and only then do the handlers start
			// listening, so the cell shows the right values before any update arrives.
			ViewModel.onProgressUpdated += UpdateProgress;
			ViewModel.onStateUpdated += UpdateState;
			ViewModel.SubscribeForUpdates();
		}

		public override void SetInvisible()
		{
			iconView.Hide();
			// This needs a prior successful SetVisible; ViewModel is null otherwise.
			ViewModel.onProgressUpdated -= UpdateProgress;
			ViewModel.onStateUpdated -= UpdateState;
			ViewModel.Dispose();
			ViewModel = null;
			gameObject.SetActive(false);
		}

		public void OnFinishButton()
		{
			ViewModel.Finish();
		}

		void UpdateProgress(AchievementViewModel viewModel)
		{
			// Progress and target text change only while the achievement is Active; in other
			// states the last values stay in place.
			if (viewModel.State == AchievementState.Active)
			{
				progressBar.SetValue(viewModel.Progress);
				targetLabel.text = viewModel.TargetText;
			}
		}

		void UpdateState(AchievementViewModel viewModel)
		{
			// The three state panels exclude one another; any other state hides all three.
			activeView.SetActive(viewModel.State == AchievementState.Active);
			completedView.SetActive(viewModel.State == AchievementState.Completed);
			finishView.SetActive(viewModel.State == AchievementState.Finished);
		}

		void HideIcon(bool hide)
		{
			lockView.SetActive(hide);
			// Hidden icons are tinted with hiddenIconColor, and visible ones are reset to white so
			// that no tint is left over.
			iconView.image.color = hide ? hiddenIconColor : Color.white;
		}
	}
}
