/*
 * Show keeps the callback, sets the fixed title and button text from localization, and fills the
 * author, comment and attraction from the view model. It then loads the avatar and activates the
 * popup. OnOkButton releases the avatar before running the callback and never deactivates the
 * popup, so closing is left to the callback.
 */
using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Selfies;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Popup presenting a bought comment and the attraction it adds; OK runs the finish callback
	/// once.
	/// </summary>
	public class SelfieCommentAwardView : MonoBehaviour
	{
		public TextMeshProUGUI title;
		public TextMeshProUGUI authorNameLabel;
		public TextMeshProUGUI authorFameLabel;
		public TextMeshProUGUI commentLabel;
		public TextMeshProUGUI attractionLabel;
		public TextMeshProUGUI closeBtnLabel;
		public BundleSpriteView avatarView;

		private Action finishCallback;

		public void Show(SelfieCommentViewModel comment, Action finishCallback)
		{
			this.finishCallback = finishCallback;
			title.text = LocalizationManager.GetTranslation("Selfie_Upgrade_Comment_Award_Title");
			closeBtnLabel.text = LocalizationManager.GetTranslation("Selfie_Upgrade_Comment_Award_OK_Button_Label");

			authorNameLabel.text = comment.AuthorName;
			authorFameLabel.text = comment.AuthorFameText;
			commentLabel.text = comment.CommentText;
			attractionLabel.text = comment.AttractionText;
			avatarView.Show(comment.Avatar);

			gameObject.SetActive(true);
		}

		public void OnOkButton()
		{
			if (finishCallback != null)
			{
				// The callback is cleared before it runs, so a press made during the callback or
				// after it finds null and returns.
				var callback = finishCallback;
				finishCallback = null;
				avatarView.Hide();
				callback();
			}
		}
	}
}
