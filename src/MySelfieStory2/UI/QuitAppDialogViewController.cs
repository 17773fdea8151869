/*
 * Localizes a quit-confirmation dialog's title, description and two button labels each time it is
 * about to appear, and exits the application when the quit button is pressed.
 */
using RalmeNex.Localization;
using RalmeNex.Social;
using RalmeNex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing.Security;

namespace RalmeNex.MySelfieStory2.UI
{
	public class QuitAppDialogViewController : UIViewController
	{
		public TextMeshProUGUI title;
		public TextMeshProUGUI description;
		public TextMeshProUGUI resumeBtnLabel;
		public TextMeshProUGUI quitBtnLabel;

		public override void ViewWillAppear ()
		{
			title.text = LocalizationManager.GetTranslation ("QuitApp_Title");
			description.text = LocalizationManager.GetTranslation ("QuitApp_Description");
			resumeBtnLabel.text = LocalizationManager.GetTranslation ("Resume_Button_Label");
			quitBtnLabel.text = LocalizationManager.GetTranslation ("Quit_Button_Label");
			base.ViewWillAppear ();
		}

		public void OnQuitBtn() {
			// Unity ignores Application.Quit while running in the editor.
			Application.Quit ();
		}

	}

}
