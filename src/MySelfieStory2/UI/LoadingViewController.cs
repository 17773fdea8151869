/*
 * A full-screen loading indicator, shown and hidden through StartLoading and FinishLoading and by
 * the app-terminate state. While it is visible it turns off the navigation back button, and it
 * restores the earlier setting when it disappears.
 */
using RalmeNex.UI;
using TMPro;
using RalmeNex.Localization;
using RalmeNex.Utils;

namespace RalmeNex.MySelfieStory2.UI
{
    public class LoadingViewController : UIViewController
    {
        public TextMeshProUGUI label;

        /// <summary>
        /// Saved in ViewWillAppear and put back in ViewDidDisappear.
        /// </summary>
        bool isBackBtnEnabled;

        void Start()
        {
            // A terminated state shows the loader, and a resumed one hides it.
            AppTerminateService.SubscribeToChangingState(isTerminated =>
            {
                if(isTerminated)
                {
                    StartLoading();
                }
                else
                {
                    FinishLoading();
                }
            });
        }

        public void StartLoading()
        {
            ShowView();
        }

        public void FinishLoading()
        {
            HideView();
        }

        public override void ViewWillAppear()
        {
            label.text = LocalizationManager.GetTranslation("Loading_Label");
            isBackBtnEnabled = NavigationController.IsBackButtonEnabled;
            NavigationController.IsBackButtonEnabled = false;
            base.ViewWillAppear();
        }

        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();
            NavigationController.IsBackButtonEnabled = isBackBtnEnabled;
        }
    }
}
