/*
 * Drives the main menu. While it is visible, taps on selfies in the three timeline views open the
 * selfie details screen, three toggles pick the active timeline, and button handlers push the
 * other menu screens. ViewWillAppear attaches the handlers and ViewWillDisappear removes them. The
 * story, daily box, fly bonus and badge controllers start only inside the tutorial controller's
 * Init callback, and they are terminated when the view goes away. Switching timeline tabs and
 * tapping add-photo both try an interstitial ad first, and an interstitial is cached again after
 * every attempt.
 */
using UnityEngine.UI;
using RalmeNex.UI;
using RalmeNex.MySelfieStory2.Advertisment;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.Localization;
using RalmeNex.AdsMediation;
using TMPro;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class MainMenuViewController : UIViewController
        {
            public TextMeshProUGUI heroNameLabel;
            public TimelineController photosTableController;
            public TimelineController photosListController;
            public TimelineController photosOfYouController;
            public StoryController storyController;
            public FlyBonusController flyBonusController;
            public DailyMagicBoxController dailyBoxController;
            public UnreadNotificationBadge unreadNotificationBadge;
            public PromotionAttentionBadge promotionBadge;
            public CompletedAchievementsBadge completedAchievementsBadge;
            public TakeShotViewController takeShotViewController;
            public SelfieDetailsViewController selfieDescriptionController;
            public LikesLockerViewController likesLockerController;
            public UIViewController quitDialog;
            public AddTimelinePhotoView addTimelinePhotoButtonView;
            public Toggle gridViewToggle;
            public Toggle listViewToggle;
            public Toggle photosOfYouViewToggle;
            public ToggleGroup timelineViewTabs;
            public PromotionsViewController promotionsController;
            public NotificationCenterViewController notificationCenterController;
            public RateViewController rateController;
            public AchievementsViewController achievementsController;
            public SettingsViewController settingsController;
            public Tutorial.UITutorial.MainMenuTutorialController tutorialController;

            public override void ViewWillAppear()
            {
                heroNameLabel.text = LocalizationManager.GetTranslation("HeroName_Label");

                photosTableController.onPhotoSelected += OnSelfieSelected;
                photosListController.onPhotoSelected += OnSelfieSelected;
                photosOfYouController.onPhotoSelected += OnSelfieSelected;

                // Init runs before the handler is attached; ViewWillDisappear undoes this in
                // reverse order, unsubscribing and then calling Terminate.
                addTimelinePhotoButtonView.Init();
                addTimelinePhotoButtonView.onPhotoSelected += OnAddPhotoBtn;

                // Also applies the current toggle state once before listening for changes.
                RegisterToggleEvents();

                base.ViewWillAppear();
            }

            public override void ViewDidAppear()
            {
                base.ViewDidAppear();

                // The controllers below start only when the tutorial controller invokes this
                // callback.
                tutorialController.Init(() =>
                {
                    storyController.Init();
                    dailyBoxController.Init();
                    flyBonusController.Init();
                    unreadNotificationBadge.Init();
                    promotionBadge.Init();
                    completedAchievementsBadge.Init();
                });

            }

            /// <summary>
            /// storyController and dailyBoxController are terminated here, before the view
            /// disappears; the other controllers started in ViewDidAppear are terminated in
            /// ViewDidDisappear.
            /// </summary>
            public override void ViewWillDisappear()
            {
                UnregisterToggleEvents();
                addTimelinePhotoButtonView.onPhotoSelected -= OnAddPhotoBtn;
                addTimelinePhotoButtonView.Terminate();
                storyController.Terminate();
                dailyBoxController.Terminate();

                photosTableController.onPhotoSelected -= OnSelfieSelected;
                photosListController.onPhotoSelected -= OnSelfieSelected;
                photosOfYouController.onPhotoSelected -= OnSelfieSelected;

                base.ViewWillDisappear();
            }

            public override void ViewDidDisappear()
            {
                base.ViewDidDisappear();
                unreadNotificationBadge.Terminate();
                promotionBadge.Terminate();
                completedAchievementsBadge.Terminate();
                flyBonusController.Terminate();
                // All three timelines are switched off, so the next RegisterToggleEvents turns on
                // only the one whose toggle is on.
                photosTableController.SetActive(false);
                photosListController.SetActive(false);
                photosOfYouController.SetActive(false);

                tutorialController.Terminate();
            }

            /// <summary>
            /// The back action on the main menu opens the quit dialog instead of leaving this
            /// screen.
            /// </summary>
            public override void Back()
            {
                NavigationController.Push(quitDialog);
            }

            public void OnPromotionsButton()
            {
                NavigationController.Push(promotionsController);
            }

            public void OnNotificationCenterButton()
            {
                NavigationController.Push(notificationCenterController);
            }

            public void OnSettingsButton()
            {
                NavigationController.Push(settingsController);
            }

            public void OnRateUsButton()
            {
                NavigationController.Push(rateController);
            }

            public void OnAchievementsButton()
            {
                NavigationController.Push(achievementsController);
            }

            /// <summary>
            /// Every timeline opens the details screen the same way, with panel state No.
            /// </summary>
            void OnSelfieSelected(string selfieId)
            {
                selfieDescriptionController.InitWithSelfie(selfieId, SelfieDetailsViewController.SelfiePanelState.No);
            }

            #region Timeline views state

            void RegisterToggleEvents()
            {
                // Called directly, with isOn defaulting to true, so the active timeline matches
                // the toggles before any change event; this also makes an ad attempt on every
                // appearance.
                UpdateTimelineViewState();

                gridViewToggle.onValueChanged.AddListener(UpdateTimelineViewState);
                listViewToggle.onValueChanged.AddListener(UpdateTimelineViewState);
                photosOfYouViewToggle.onValueChanged.AddListener(UpdateTimelineViewState);

            }

            void UnregisterToggleEvents()
            {
                gridViewToggle.onValueChanged.RemoveListener(UpdateTimelineViewState);
                listViewToggle.onValueChanged.RemoveListener(UpdateTimelineViewState);
                photosOfYouViewToggle.onValueChanged.RemoveListener(UpdateTimelineViewState);
            }

            /// <summary>
            /// A tab switch raises a change for the toggle turning off as well as for the one
            /// turning on; ignoring false values means one switch makes one ad attempt and one
            /// update, not two.
            /// </summary>
            void UpdateTimelineViewState(bool isOn = true)
            {
                if (!isOn) { return; }

                ShowInterstitialAds();

                photosTableController.SetActive(gridViewToggle.isOn);
                photosListController.SetActive(listViewToggle.isOn);
                photosOfYouController.SetActive(photosOfYouViewToggle.isOn);
            }

            void OnAddPhotoBtn(int photoId)
            {
                ShowInterstitialAds();

                // The shot screen opens for the photo only when likesLockerController.Init returns
                // false.
                if (!likesLockerController.Init())
                {
                    takeShotViewController.InitWithPhotoId(photoId);
                }
            }
            #endregion

            /// <summary>
            /// When an interstitial is available it is shown and a new one is cached in the result
            /// callback; otherwise one is cached right away, so every call ends with a cache
            /// request.
            /// </summary>
            void ShowInterstitialAds()
            {
                if (AdsScenario.IsInterstitialAdsAvailable)
                {
                    AdsMediation.Advertisment.ShowAds("Default", (r) =>
                        {
                            // Any finish state other than Skipped counts as an impression and is
                            // logged with the network id from the result.
                            if(r.finishState != AdsShowResult.State.Skipped)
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
}
