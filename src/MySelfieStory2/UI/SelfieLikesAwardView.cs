using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.BallsGame;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Popup with a finished level's result: rating, likes, attraction and the award; OK runs the
	/// finish callback once.
	/// </summary>
	public class SelfieLikesAwardView : MonoBehaviour
	{
		public TextMeshProUGUI title;
		public TextMeshProUGUI likesCountLabel;
		public TextMeshProUGUI attractionLabel;
		public TextMeshProUGUI awardLabel;
		public TextMeshProUGUI closeBtnLabel;

		private Action finishCallback;

		public void Show(LevelResult result, Action finishCallback)
		{
			this.finishCallback = finishCallback;
			title.text = result.RatingText;
			closeBtnLabel.text = LocalizationManager.GetTranslation("Selfie_Upgrade_Likes_Award_OK_Button_Label");

			likesCountLabel.text = result.LikesCount.ToString();
			attractionLabel.text = result.AttractionRateText;
			// A level without rewards has no award to show.
			awardLabel.text = result.Award != null ? result.AwardText : string.Empty;

			gameObject.SetActive(true);
		}

		public void OnOkButton()
		{
			if (finishCallback != null)
			{
				var callback = finishCallback;
				finishCallback = null;
				callback();
			}
		}
	}
}
