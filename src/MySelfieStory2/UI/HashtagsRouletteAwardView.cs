using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Selfies;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// The matched hashtag with its relevance and views growth, shown where the roulette matched
	/// it. On OK the description closes and the hashtag is handed over to fly to the selfie.
	/// </summary>
	public class HashtagsRouletteAwardView : RectObject
	{
		public SubstrateLabelView hashtagView;
		public GameObject descriptionView;
		public TextMeshProUGUI relevanceLabel;
		public TextMeshProUGUI viewsGrowthLabel;
		public TextMeshProUGUI okBtnLabel;

		private Action<RectTransform> finishCallback;

		public void Show(HashtagId hashtagId, string selfieId, RectTransform from, Action<RectTransform> finishCallback)
		{
			this.finishCallback = finishCallback;

			var hashtag = new SelfieHashtagShortDescription(hashtagId, selfieId);
			hashtagView.SetLabelText(hashtag.Title);
			relevanceLabel.text = hashtag.RelevancyText;
			viewsGrowthLabel.text = hashtag.ViewsGrowthText;
			okBtnLabel.text = LocalizationManager.GetTranslation("Selfie_Upgrade_Hashtag_Award_OK_Button_Label");

			hashtagView.RectTransform.position = from.position;
			descriptionView.SetActive(true);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Runs the callback once; later presses do nothing.
		/// </summary>
		public void OnOkButton()
		{
			if (finishCallback == null)
			{
				return;
			}

			descriptionView.SetActive(false);
			var callback = finishCallback;
			finishCallback = null;
			callback(hashtagView.RectTransform);
		}
	}
}
