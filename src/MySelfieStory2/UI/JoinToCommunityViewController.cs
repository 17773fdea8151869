/*
 * Asks the player to join a community. Init stores the URL and pushes the screen; the open button
 * only sets a flag and goes back. The URL is opened in ViewDidDisappear, after the screen has
 * left, so leaving any other way opens nothing.
 */
using RalmeNex.UI;
using RalmeNex.Localization;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class JoinToCommunityViewController : UIViewController
    {
        public TextMeshProUGUI openBtnLabel;
        public TextMeshProUGUI messageText;

        private string url;
        private bool shouldOpenUrl;

        public void Init(string url)
        {
            this.url = url;
            // Reset so that a tap from an earlier showing cannot open the link again.
            shouldOpenUrl = false;
            NavigationController.Push(this);
        }

        public override void ViewWillAppear()
        {
            openBtnLabel.text = LocalizationManager.GetTranslation("OpenCommunity_Button_Label");
            messageText.text = LocalizationManager.GetTranslation("Join_Community_Description");
            base.ViewWillAppear();
        }

        public void OnOpenBtn()
        {
            shouldOpenUrl = true;
            Back();
        }

        public override void ViewDidDisappear()
        {
            if(shouldOpenUrl)
            {
                Application.OpenURL(url);
            }
            base.ViewDidDisappear();
        }
    }
}
