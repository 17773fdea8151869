/*
 * Shows one timeline photo, blurred, and lets the player publish it as a selfie. An unlock panel
 * covers the photo until the view model reports that it is available. Taking the shot plays a
 * sound, fades the photo out and, after one second of unscaled time, opens the selfie details
 * screen; Back is blocked during that delay. InitWithPhotoId must create the view model before the
 * screen appears, and ViewDidDisappear disposes it.
 */
using System.Collections;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.MySelfieStory2.Tutorial.UITutorial;
using RalmeNex.UI;
using UnityEngine;
using UnityEngine.UI;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.UI
{
	public class TakeShotViewController : UIViewController
	{
		public BundleSpriteView photoView;
		public Button playBtn;
		public UnlockTimelinePhotoView unlockTimelinePhotoView;
		public MainMenuViewController mainMenuViewController;
		public SelfieDetailsViewController publishShotViewController;
		public GameObject photoFadeView;
		public ImageOffset photoOffset;
		public SpriteBlur photoBlurEffect;
		public AudioClip bladeSFX;
		public AudioClip backSFX;
		public TakeShotTutorialController tutorialController;

		public ComeOutTimelinePhotoViewModel ViewModel { get; private set; }

		/// <summary>
		/// This is false only during the one-second delay before the details screen opens.
		/// </summary>
		bool backEnabled = true;

		public void InitWithPhotoId(int photoId)
		{
			ViewModel = new ComeOutTimelinePhotoViewModel(photoId);
			ViewModel.onAvailableStateChanged += UpdateUnlockPhotoView;
			// The button is re-enabled here because OpenPublishedSelfie disables it.
			playBtn.enabled = true;
			NavigationController.Push(this, mainMenuViewController);
		}

		public override void ViewWillAppear()
		{
			backEnabled = true;

			if (ViewModel != null)
			{
				photoView.Show(ViewModel.Image);
			}

			// The blur and the offset start on each appearance; ViewDidDisappear resets the
			// offset.
			photoBlurEffect.Blur();
			photoOffset.Resume();
			base.ViewWillAppear();
		}

		public override void ViewDidAppear()
		{
			// The unlock panel is synced once here and then follows onAvailableStateChanged.
			UpdateUnlockPhotoView(ViewModel.IsAvailable);
			tutorialController.InitWithSelfieId(ViewModel.SelfieId);
			base.ViewDidAppear();
		}

		public override void ViewWillDisappear()
		{
			tutorialController.Terminate();
			// Leaving mid-delay stops the countdown, so the details screen does not open;
			// ViewWillAppear restores backEnabled.
			StopAllCoroutines();
			base.ViewWillDisappear();
		}

		public override void ViewDidDisappear()
		{
			unlockTimelinePhotoView.Hide();
			photoView.Hide();
			photoFadeView.SetActive(false);
			photoOffset.Reset();
			// After this, the screen needs another InitWithPhotoId before it can appear again.
			ViewModel.Dispose();
			ViewModel = null;
			base.ViewDidDisappear();
		}

		public override void Back()
		{
			if (backEnabled)
			{
				audioSource.PlayOneShot(backSFX);
				base.Back();
			}
		}

		public void OnTakeShotBtn()
		{
			// The photo's offset motion is frozen while the shot is published.
			photoOffset.Pause();
			ViewModel.PublishSelfie();
			ShowPublishedSelfie();
		}

		void UpdateUnlockPhotoView(bool isAvailable)
		{
			if (!isAvailable)
			{
				unlockTimelinePhotoView.Show(ViewModel);
			}
			else
			{
				// Becoming available fades the blur out and removes the unlock panel.
				photoBlurEffect.BlurFadeOut();
				unlockTimelinePhotoView.Hide();
			}
		}

		void ShowPublishedSelfie()
		{
			// The tutorial is stopped so that it cannot overlap the transition to the details
			// screen.
			tutorialController.Terminate();
			audioSource.PlayOneShot(bladeSFX);
			photoFadeView.SetActive(true);
			StartCoroutine(OpenPublishedSelfie());
		}

		IEnumerator OpenPublishedSelfie()
		{
			backEnabled = false;
			playBtn.enabled = false;
			// Unscaled delta time counts down one real second, even when Time.timeScale is 0.
			var timer = 1f;
			while (true)
			{
				// The yield comes before the first decrement, so the details screen opens at least
				// one frame after the tap.
				yield return null;
				timer -= Time.unscaledDeltaTime;
				if (timer <= 0f)
				{
					backEnabled = true;
					publishShotViewController.InitWithSelfie(ViewModel.SelfieId, SelfieDetailsViewController.SelfiePanelState.No);
					break;
				}
			}
		}
	}
}
