/*
 * Shows the end-of-game message. Init pushes the screen, and each time it is about to appear the
 * title, description and OK label are filled with translated text before the base appear logic
 * runs.
 */
using UnityEngine;
using RalmeNex.UI;
using RalmeNex.Localization;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class GameFinishViewController : UIViewController
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI description;
        public TextMeshProUGUI okBtnLabel;

        public void Init()
        {
            NavigationController.Push(this);
        }

        public override void ViewWillAppear()
        {
            title.text = LocalizationManager.GetTranslation("GameFinish_Title");
            description.text = LocalizationManager.GetTranslation("GameFinish_Description");
            okBtnLabel.text = LocalizationManager.GetTranslation("GameFinish_OK_Button_Label");
            base.ViewWillAppear();
        }
    }
}
