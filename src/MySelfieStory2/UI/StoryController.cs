/*
 * Shows whether a story is active or available, with labels, border and ribbon sprites, and an
 * elapsed-time label, driven by the view model's state events. On each state change it
 * unsubscribes both seconds-ticker handlers and subscribes one. While activated, the elapsed time
 * refreshes every tick; otherwise the state is refreshed every fifth tick. Init creates the view
 * model once, sets the fixed labels, applies the current state and subscribes. Terminate
 * unsubscribes everything, hides both views and turns the activation sound off.
 */
using RalmeNex.MySelfieStory2.Story;
using RalmeNex.TimeUtils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
    public class StoryController : MonoBehaviour
    {
        public GameObject activeView;
        public GameObject availableView;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI followersGrowthLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI activeFollowersGrowthLabel;
        public TextMeshProUGUI elapsedTimeLabel;
        public Image profileBorderImage;
        public Image profileRibbonImage;
        public Sprite activeProfileBorderSprite;
        public Sprite unactiveProfileBorderSprite;
        public Sprite activeProfileRibbonSprite;
        public Sprite unactiveProfileRibbonSprite;
        public AudioSource audioSource;
        public AudioClip activatedSFX;
        /// <summary>
        /// False while Init applies the current state, so opening the panel on an already activated
        /// story is silent. It is set true afterwards, so a later change to Activated plays the
        /// sound.
        /// </summary>
        private bool playSound;
        /// <summary>
        /// While not activated, the state is rechecked every 5 ticks rather than every second.
        /// </summary>
        private int skipSeconds = 5;


        public StoryViewModel ViewModel { get; private set; }
        
        public void Init()
        {
            if (ViewModel == null)
            {
                ViewModel = new StoryViewModel();
                titleLabel.text = ViewModel.Title;
                followersGrowthLabel.text = ViewModel.FollowersGrowthRateText;
                activeFollowersGrowthLabel.text = ViewModel.FollowersGrowthRateText;
                descriptionLabel.text = ViewModel.Description;
            }

            // Runs before playSound is set, so this initial state plays no sound.
            OnStateUpdatedHandler(ViewModel.State);
            playSound = true;
            ViewModel.onStateUpdated += OnStateUpdatedHandler;
        }

        public void Terminate()
        {
            UnsubscribeFromTicker();
            if (ViewModel != null)
            {
                ViewModel.onStateUpdated -= OnStateUpdatedHandler;
            }

            activeView.SetActive(false);
            availableView.SetActive(false);
            playSound = false;
        }

        public void OnActivateBtn()
        {
            // Nothing here updates the views directly; they change only when onStateUpdated fires.
            ViewModel.ShopItem.BeginBuy("story");
        }

        private void OnStateUpdatedHandler(StoryViewModel.StoryState state)
        {
            // Both handlers are removed first, so only the handler matching the new state is
            // subscribed afterwards.
            UnsubscribeFromTicker();
            activeView.SetActive(state == StoryViewModel.StoryState.Activated);
            availableView.SetActive(state == StoryViewModel.StoryState.Available);
            elapsedTimeLabel.text = ViewModel.ElapsedTimeText;

            profileBorderImage.sprite =
                state == StoryViewModel.StoryState.Activated ? activeProfileBorderSprite : unactiveProfileBorderSprite;
            profileRibbonImage.sprite =
                state == StoryViewModel.StoryState.Activated ? activeProfileRibbonSprite : unactiveProfileRibbonSprite;
            if (state == StoryViewModel.StoryState.Activated)
            {
                if (playSound)
                {
                    audioSource.PlayOneShot(activatedSFX);
                }

                // While activated, RefreshState runs every tick and then the elapsed-time label is
                // redrawn.
                TimeTicker.SubscribeForSecondsTick(RefreshingElapsedTime);
            }
            else
            {
                TimeTicker.SubscribeForSecondsTick(RefreshingState);
            }
        }

        private void RefreshingElapsedTime()
        {
            ViewModel.RefreshState();
            elapsedTimeLabel.text = ViewModel.ElapsedTimeText;
        }

        private void RefreshingState()
        {
            // Counts down from 5: the first four ticks only decrement, and the fifth refreshes and
            // resets the counter. The counter is not reset on a state change, so the first refresh
            // after a switch can come sooner than five ticks.
            skipSeconds--;
            if (skipSeconds <= 0)
            {
                ViewModel.RefreshState();
                skipSeconds = 5;
            }
        }

        private void UnsubscribeFromTicker()
        {
            TimeTicker.UnsubscribeForSecondsTick(RefreshingElapsedTime);
            TimeTicker.UnsubscribeForSecondsTick(RefreshingState);
        }
    }
}
