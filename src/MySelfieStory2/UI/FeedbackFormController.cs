/*
 * Init stores the star count and fills both labels from localization terms chosen by
 * AsksForReview, then shows the form. OnSendBtn reads the count Init stored. It either opens the
 * review controller or logs the feedback with the published photo counts, and in both cases it
 * raises onCompleted. Terminate only hides the form.
 */
using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.OSGameHelpers;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Second step of the rating prompt: a high rating is asked for a store review, a lower one for
	/// feedback. The button completes the prompt.
	/// </summary>
	public class FeedbackFormController : MonoBehaviour
	{
		public event Action onCompleted;

		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI sendBtnLabel;
		/// <summary>
		/// The comparison is inclusive: with the default 4, ratings of 4 and 5 ask for a review and
		/// 1 to 3 ask for feedback.
		/// </summary>
		public int minStarsForReview = 4;

		private int stars;

		private bool AsksForReview
		{
			get { return stars >= minStarsForReview; }
		}

		public void Init(int stars)
		{
			this.stars = stars;
			if (AsksForReview)
			{
				descriptionLabel.text = string.Format(LocalizationManager.GetTranslation("RateUs_Rate_Description_Format"), stars);
				sendBtnLabel.text = LocalizationManager.GetTranslation("RateUs_RateBtn_Title");
			}
			else
			{
				descriptionLabel.text = LocalizationManager.GetTranslation("RateUs_Feedback_Description");
				sendBtnLabel.text = LocalizationManager.GetTranslation("RateUs_FeedbackBtn_Title");
			}
			gameObject.SetActive(true);
		}

		public void Terminate()
		{
			gameObject.SetActive(false);
		}

		public void OnSendBtn()
		{
			if (AsksForReview)
			{
				GameHelper.OpenReviewController();
			}
			else
			{
				ExternalAnalytics.LogSendFeedback(stars, Timeline.DataService.PublishedPhotosCount, Timeline.DataService.PublishedPhotosOfYouCount);
			}

			if (onCompleted != null)
			{
				onCompleted();
			}
		}
	}
}
