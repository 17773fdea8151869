/*
 * Shows one selfie's details screen: photo, rating, likes, statistics, hashtags, comments and
 * shares, with four side panels of which at most one is open. InitWithSelfie hooks the child
 * views' events once, replaces the view model and pushes the screen. ViewWillAppear fills every
 * view from the model, and ViewDidAppear either plays the award for a completed level or starts
 * the tutorial. Back stays locked from ViewWillAppear until that flow calls back, and each
 * hashtag, comment or share award locks it again while its animation runs. ViewDidDisappear
 * terminates the child controllers and disposes the model.
 */
using RalmeNex.AdsMediation;
using RalmeNex.MySelfieStory2.Advertisment;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Social;
using RalmeNex.UI;
using UnityEngine;
using UnityEngine.UI;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.MySelfieStory2.Settings;
using RalmeNex.MySelfieStory2.Tutorial.UITutorial;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieDetailsViewController : UIViewController
	{
		public BundleSpriteView photoImage;
		public SelfieLikesRatingView ratingView;
		public SelfieLikesCountView likesCountView;
		public SelfieStatisticView viewsCountView;
		public SelfiePerformanceView performanceView;
		public SelfieFeatureFlowView featuresView;
		public SelfieHashtagsView hashtagsView;
		public SelfieCommentsView commentsView;
		public SelfieSharesView sharesView;

		public TableScrollView scrollView;
		public GameObject closePanelButtonView;

		public SelfieHashtagsPanelController hashtagPanelController;
		public SelfieCommentsPanelController commentsPanelController;
		public SelfieSharesPanelController sharesPanelController;
		public SelfieLikesPanelController likesPanelController;

		public HashtagsRouletteController hashtagRouletteController;
		public SelfieCommentAwardView commentAwardViewPrefab;
		public SelfieShareAwardView shareAwardViewPrefab;
		public SelfieLikesAwardView likesAwardViewPrefab;

		public GameViewController gameViewController;
		public MainMenuViewController mainMenuViewController;

		public RateViewController rateController;

		public Tutorial.UITutorial.PhotoDetailsTutorialController tutorialController;
		public Image collectLikeBtnImage;
		public Sprite pinkBtnImage;
		public Sprite turquoiseBtnImage;

		public SelfieDetailsViewModel  ViewModel { get; private set;}

		public AudioClip setCommentSFX;
	    public AudioClip setShareSFX;
	    public float setCommentVolume = 0.8f;
	    public float setShareVolume = 0.8f;
		/// <summary>
		/// Checked by Back; false blocks navigation while the entry flow or an award animation is
		/// running.
		/// </summary>
		private bool backEnabled = true;

		public enum SelfiePanelState
		{
			Hashtags,
			Comments,
			Shares,
			Likes,
			No = 999
		}

		private SelfiePanelState panelState;
		/// <summary>
		/// Guards the child-view event hooks so that repeated InitWithSelfie calls add them only
		/// once.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// Held only for a completed level; a non-null value means the likes award still has to be
		/// shown.
		/// </summary>
		private LevelResult levelResult;

		public void InitWithSelfie(string selfieId, SelfiePanelState panel = SelfiePanelState.No)
		{
			if (!initialized)
			{
				hashtagsView.onAddedHashtag += ShowHashtagRoulette;
				featuresView.onContentViewUpdated += UpdateScrollViewOffset;
				hashtagsView.onContentViewUpdated += UpdateScrollViewOffset;
				commentsView.onAddedComment += ShowBoughtComment;
				sharesView.onSelfieShared += ShowShareAward;
				initialized = true;
			}

			// A model still held from an earlier call is disposed before it is replaced.
			if (ViewModel != null)
				ViewModel.Dispose();
			
			ViewModel = new SelfieDetailsViewModel(selfieId);
			ViewModel.SubscribeForUpdates ();
			panelState = panel;
			NavigationController.Push(this, mainMenuViewController);
		}

		public void InitWithSelfieAndLevelResult (string selfieId, LevelResult levelResult)
		{
			// A failed level shows an interstitial and keeps no result, so no award is played; a
			// completed level's result is kept for ViewDidAppear.
			if (!levelResult.IsCompleted)
				ShowInterstitialAds ();
			this.levelResult = levelResult.IsCompleted ? levelResult : null;
			InitWithSelfie (selfieId);
		}

		public override void ViewWillAppear()
		{
			// Ratings below 3 get the pink button, so a rating of 2 is pink and a rating of 3 is
			// turquoise.
			collectLikeBtnImage.sprite = ViewModel.Rating < 3 ? pinkBtnImage : turquoiseBtnImage;

            // Unlocked only by the tutorial callback started in ViewDidAppear.
            backEnabled  = false;
			// Rating and likes updates from the model reach the views while the screen is shown;
			// ViewDidDisappear removes these handlers.
			SubscribeToViewModel();

			photoImage.Show(ViewModel.Image);
            // With a pending level result the old values are shown first, and the award callback
            // later animates them up to the model's current ones.
            SetRating(levelResult != null ? levelResult.PreviousRating : ViewModel.Rating);
            SetLikesCount(levelResult != null ? levelResult.PreviousLikesCount : ViewModel.LikesCount);

			viewsCountView.Init(ViewModel.Statistic);
			performanceView.Init(ViewModel.Performance);
			featuresView.Init(ViewModel.Features);
			hashtagsView.Show(ViewModel.Hashtags);
			commentsView.Show(ViewModel.Comments);
			sharesView.Show(ViewModel.Shares);

			hashtagPanelController.Init(ViewModel.Id);
			commentsPanelController.Init(ViewModel.Id);
			sharesPanelController.Init(ViewModel.Id);
			likesPanelController.InitWithSelfieId(ViewModel.Id);
			SetCurrentPanel();

			base.ViewWillAppear();
		}
		public override void ViewDidAppear ()
		{
			base.ViewDidAppear ();
            if (levelResult != null)
            {
                // Scrolls to the photo before the likes award view is laid over the screen.
                scrollView.ScrollTo(photoImage.transform as RectTransform, Vector2.up, Vector2.up, false);
                SelfieLikesAwardView likesAwardView = Instantiate<SelfieLikesAwardView>(likesAwardViewPrefab, RectTransform);
                likesAwardView.Show(levelResult, ()=>
                {
                    ratingView.  SetRating(ViewModel.Rating, true);
                    likesCountView.SetLikesCount(ViewModel.LikesCount, true);
                    // The award is deposited to the wallet only after the award animation
                    // finishes, together with its analytics event.
                    Wallet.DataService.Deposit(levelResult.Award);
                    ExternalAnalytics.LogItemLevelReward(levelResult.LevelConfig.LevelId, levelResult.Award);
                    ViewModel.UnholdLikes();
                    tutorialController.Init(ViewModel.Id, ()=>
                    {
                        backEnabled = true;
                        // A three-star level sends the player to the rate screen when settings
                        // allow a review prompt; the result is cleared only after this check has
                        // read it.
                        if (levelResult.Rating == 3 && Settings.DataService.CanShowReview)
                        {
                            NavigationController.Push(rateController);
                        }
                        levelResult = null;
                    });
                    Destroy(likesAwardView.gameObject);
                });
            }
            else
            {
                // Without an award the tutorial starts at once, and Back unlocks when it finishes.
                tutorialController.Init(ViewModel.Id, ()=>
                {
                    backEnabled = true;
                });
            }
		}

		public override void ViewDidDisappear()
		{
			// Panels are closed and model handlers removed before the model is disposed and set to
			// null, because UnsubscribeFromViewModel reads ViewModel.
			tutorialController.Terminate();
			panelState = SelfiePanelState.No;
			SetCurrentPanel();
			UnsubscribeFromViewModel();

			viewsCountView.Terminate();
			performanceView.Terminate();
			featuresView.Terminate();
			hashtagPanelController.Terminate();
			commentsPanelController.Terminate();
			sharesPanelController.Terminate();
			likesPanelController.Terminate();

			photoImage.Hide();

			ViewModel.Dispose();
			ViewModel = null;
		    // Clearing the result means a screen left in the middle of an award does not replay it
		    // on the next showing.
		    levelResult = null;

			base.ViewDidDisappear();
		}

		public override void Back() {
			if (!backEnabled)
				return;
			base.Back();
		}
		public void OnHashtagButton()
		{
			// Pressing the open panel's button closes it, while pressing another switches panels;
			// for example, with Comments open, pressing Hashtags leaves only Hashtags open.
			panelState = panelState == SelfiePanelState.Hashtags ? SelfiePanelState.No : SelfiePanelState.Hashtags;
            SetCurrentPanel();
		}

		public void OnCommentsButton()
		{
			panelState = panelState == SelfiePanelState.Comments ? SelfiePanelState.No : SelfiePanelState.Comments;
			SetCurrentPanel();
		}

		public void OnSharingButton()
		{
			panelState = panelState == SelfiePanelState.Shares ? SelfiePanelState.No : SelfiePanelState.Shares;
			SetCurrentPanel();
		}

		public void OnLikesButton()
		{
			panelState = panelState == SelfiePanelState.Likes ? SelfiePanelState.No : SelfiePanelState.Likes;
			SetCurrentPanel();
		}

		public void OnClosePanelButtonButton()
		{
			if (panelState != SelfiePanelState.No)
			{
				panelState = SelfiePanelState.No;
				SetCurrentPanel();
			}
		}

		public void OnCollectLikesButton()
		{
			gameViewController.InitWithSelfieId(ViewModel.Id);
		}

		private void SetCurrentPanel()
		{
			// Exactly the panel matching panelState is shown, or none for No, and the close button
			// appears whenever a panel is open.
			hashtagPanelController.SetActive(panelState == SelfiePanelState.Hashtags);
			commentsPanelController.SetActive(panelState == SelfiePanelState.Comments);
			sharesPanelController.SetActive(panelState == SelfiePanelState.Shares);
			likesPanelController.gameObject.SetActive(panelState == SelfiePanelState.Likes);
			closePanelButtonView.SetActive(panelState != SelfiePanelState.No);
		}

		/// <summary>
		/// Each award flow closes panels, locks Back and restores the previous Back state when the
		/// animation ends (at once when there is no view to animate), so an award started while
		/// Back was already locked keeps it locked.
		/// </summary>
		private void ShowHashtagRoulette(HashtagId hashtag, SelfieDetailsHashtagView view)
		{
			panelState = SelfiePanelState.No;
			SetCurrentPanel();

            bool backWasEnabled = backEnabled;
            backEnabled = false;

			// The hashtag view stays transparent while the roulette plays over its rect, and the
			// callback restores it.
			view.SetTransparent(true);
			scrollView.ScrollTo(hashtagsView.RectTransform, Vector2.zero, Vector2.one * 0.5f, false);
			hashtagRouletteController.Init(hashtag, ViewModel.Id, view.RectTransform, () =>
			{
				view.SetTransparent(false);
				ViewModel.Hashtags.UnholdHashtags();
                ShowInterstitialAds();
                backEnabled = backWasEnabled;
			});
		}

		private void ShowBoughtComment(SelfieCommentViewModel comment, TableScrollView.Cell viewCell)
		{
			panelState = SelfiePanelState.No;
			SetCurrentPanel();

            bool backWasEnabled = backEnabled;
            backEnabled = false;

			// DoNotHide stays set during the award animation and is cleared in the callback, or at
			// once when the cell holds no comment view.
			viewCell.DoNotHide = true;
			scrollView.GoToCell(viewCell, Vector2.up, Vector2.one * 0.5f, false);
			SelfieCommentView view  = viewCell.View as SelfieCommentView;
			// A cell whose view is not a SelfieCommentView gets no award animation, and Back is
			// restored at once.
			if (view != null)
			{
				view.HideView();
				SelfieCommentAwardView commentAwardView = Instantiate<SelfieCommentAwardView>(commentAwardViewPrefab, RectTransform);
				commentAwardView.Show(comment, () =>
				{
					viewCell.DoNotHide = false;
					view.ShowViewWithAnimation();
					ViewModel.Comments.UnholdComments();
					if (setCommentSFX != null)
					    audioSource.PlayOneShot(setCommentSFX, setCommentVolume);
					ShowInterstitialAds();
                    backEnabled = backWasEnabled;
					Destroy(commentAwardView.gameObject);
				});
			}
			else
			{
				viewCell.DoNotHide = false;
				backEnabled = backWasEnabled;
			}
		}

		private void ShowShareAward(SocialNetworkType networkId, SelfieDetailsShareView shareView)
		{
			panelState = SelfiePanelState.No;
			SetCurrentPanel();

            bool backWasEnabled = backEnabled;
            backEnabled = false;

			if (shareView != null)
			{
				// The share is shown as not shared during the award animation and is marked shared
				// when the animation ends.
				shareView.SetShared(false);
				scrollView.ScrollTo(shareView.RectTransform, Vector2.zero, Vector2.one * 0.5f, false);
				SelfieShareAwardView shareAwardView = Instantiate<SelfieShareAwardView>(shareAwardViewPrefab, RectTransform);
				shareAwardView.Show(shareView.ViewModel, () =>
				{
					shareView.SetShared(true);
					ViewModel.Shares.UnholdShares();
					if(setShareSFX != null)
					    audioSource.PlayOneShot(setShareSFX, setShareVolume);
					ShowInterstitialAds();
                    backEnabled = backWasEnabled;
					Destroy(shareAwardView.gameObject);
				});
			}
			else
			{
				// Without a view there is nothing to animate, so Back is restored at once.
				backEnabled = backWasEnabled;
			}
		}

		private void SetRating(int rating) { ratingView.SetRating(rating, false); }
		private void SetLikesCount(int count) { likesCountView.SetLikesCount(count, false); }

		/// <summary>
		/// Places the hashtags view at the bottom centre of the features view, then sets the scroll
		/// view's top offset to the distance down to the hashtags view's bottom-left plus the
		/// vertical spacing. For example, a bottom-left y of -420.4 and a spacing of 20 give top =
		/// round(420.4 + 20) = 440. The offset is replaced only when that top value differs from
		/// the current one.
		/// </summary>
		private void UpdateScrollViewOffset(RectTransform hashtagTransform)
		{
			Vector3 hashtagsPosition = featuresView.RectTransform.GetPivotLocalPosition(new Vector2(0.5f, 0));
			hashtagsView.RectTransform.localPosition = hashtagsPosition;

			Vector3 commentsPosition = hashtagsView.RectTransform.GetPivotLocalPosition(Vector2.zero);
			int top = Mathf.RoundToInt(-commentsPosition.y + scrollView.spacing.y);
			RectOffset initialOffset = scrollView.offset;
			if (initialOffset.top != top)
			{
				RectOffset offset = new RectOffset(initialOffset.left, initialOffset.right, top, initialOffset.bottom);
				scrollView.SetOffset(offset);
			}
		}

		private void SubscribeToViewModel()
		{
			ViewModel.onRatingUpdated += SetRating;
			ViewModel.onLikesCountUpdated += SetLikesCount;
		}

		private void UnsubscribeFromViewModel()
		{
			ViewModel.onRatingUpdated -= SetRating;
			ViewModel.onLikesCountUpdated -= SetLikesCount;
		}

        /// <summary>
        /// Shows the Default interstitial when the scenario allows one, and registers and logs an
        /// impression unless the ad was skipped. The next interstitial is cached in both branches,
        /// either after the show has finished or at once.
        /// </summary>
        private void ShowInterstitialAds()
        {
            if (AdsScenario.IsInterstitialAdsAvailable)
            {
                AdsMediation.Advertisment.ShowAds("Default", (r)=>{
                    if (r.finishState != AdsShowResult.State.Skipped)
                    {
                        AdsScenario.RegisterAdsImpression();
                        ExternalAnalytics.LogAdsImpression("interstitial", r.networkId);
                    }
                    AdsMediation.Advertisment.CacheInterstitial("Default");
                });
            }
            else
            {
                AdsMediation.Advertisment.CacheInterstitial("Default");
            }
        }
	}
}
