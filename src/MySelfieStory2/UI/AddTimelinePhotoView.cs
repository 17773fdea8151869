/*
 * Drives the button that adds the next timeline photo. A view model reports whether a photo is
 * available, and the Animator's IsAvailable flag follows it. When pressed, the button either opens
 * the game-finish screen or passes the photo id to onPhotoSelected. Init must run before the
 * button is pressed, and Terminate releases the view model.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RalmeNex.MySelfieStory2.Timeline;

namespace RalmeNex.MySelfieStory2.UI
{
	public class AddTimelinePhotoView : MonoBehaviour
	{
		public Action<int> onPhotoSelected;
		public Button button;
		public Animator animationController;
		public GameFinishViewController gameFinishController;

		ComeOutTimeLinePhotoButtonViewModel viewModel;

		void Start()
		{
			// The listener is added once, for the lifetime of the component.
			button.onClick.AddListener(OnBtnPressed);
		}

		public void Init()
		{
			// The view model is created and subscribed only once, so calling Init again just
			// refreshes the animator.
			if (viewModel == null)
			{
				viewModel = new ComeOutTimeLinePhotoButtonViewModel();
				viewModel.onStateChanged += UpdateState;
			}

			// The state is drawn right away rather than waiting for the first change event.
			UpdateState(viewModel.State);
		}

		public void Terminate()
		{
			if (viewModel != null)
			{
				// The handler is removed before Dispose, and the field is cleared so that the next
				// Init builds a fresh view model.
				viewModel.onStateChanged -= UpdateState;
				viewModel.Dispose();
				viewModel = null;
			}
		}

		void UpdateState(ComeOutTimeLinePhotoButtonViewModel.ComeOutTimelinePhotoState state)
		{
			animationController.SetBool("IsAvailable", state == ComeOutTimeLinePhotoButtonViewModel.ComeOutTimelinePhotoState.Available);
		}

		/// <summary>
		/// When no photo is left (NotExist), the finish screen opens instead of the photo selection.
		/// </summary>
		public void OnBtnPressed()
		{
			// This needs a prior Init; viewModel is null both before Init and after Terminate.
			if (viewModel.State == ComeOutTimeLinePhotoButtonViewModel.ComeOutTimelinePhotoState.NotExist)
			{
				gameFinishController.Init();
				return;
			}

			if (onPhotoSelected != null)
			{
				onPhotoSelected(viewModel.PhotoId);
			}
		}
	}
}
