/*
 * Shows the daily magic box button and, while the free item is unavailable, a countdown. Init
 * adopts the magic box controller's daily view model, subscribes to its free-item state event and
 * applies the current state. Each state change drops the per-second tick and re-subscribes only
 * while the item is unavailable. Terminate removes both subscriptions and hides the object.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.MagicBox;
using RalmeNex.TimeUtils;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class DailyMagicBoxController : MonoBehaviour
    {
        public MagicBoxViewController magicBoxController;
        public Animator boxAnimCtrl;
        public GameObject elapsedTimeView;
        public TextMeshProUGUI elapsedTimeLabel;
        
        public DailyMagicBoxViewModel ViewModel { get; private set; }
        
        public void Init()
        {
            // Replaces the cached model only when the controller now holds a different one.
            if (ViewModel != magicBoxController.DailyBoxViewModel)
            {
                ViewModel = magicBoxController.DailyBoxViewModel;
            }
            ViewModel.onFreeItemStateUpdated += UpdateFreeItemState;
            gameObject.SetActive(true);
            UpdateFreeItemState(ViewModel.IsFreeItemAvailable);
        }

        public void Terminate()
        {
            if(ViewModel != null)
            {
                ViewModel.onFreeItemStateUpdated -= UpdateFreeItemState;
            }
            TimeTicker.UnsubscribeForSecondsTick(UpdateElapsedTime);
            gameObject.SetActive(false);
        }

        private void UpdateFreeItemState(bool isFreeItemActive)
        {
            // Unsubscribing first keeps repeated state events from stacking tick subscriptions.
            TimeTicker.UnsubscribeForSecondsTick(UpdateElapsedTime);
            elapsedTimeView.SetActive(!isFreeItemActive);
            boxAnimCtrl.SetBool("isActive", isFreeItemActive);
            if (!isFreeItemActive)
            {
                TimeTicker.SubscribeForSecondsTick(UpdateElapsedTime);
            }
        }

        public void OnOpenBoxBtn()
        {
            magicBoxController.InitWithDailyBox();
        }

        void UpdateElapsedTime()
        {
            // The model's state is refreshed before its elapsed-time text is read on each tick.
            ViewModel.RefreshFreeItemState();
            elapsedTimeLabel.text = ViewModel.ElapsedTimeText;
        }
    }
}
