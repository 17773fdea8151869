using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// First step of the rating prompt: the player picks one to five stars.
	/// </summary>
	public class RateStarsView : MonoBehaviour
	{
		public event Action<int> onRate;

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI descriptionLabel;

		public void Init()
		{
			titleLabel.text = LocalizationManager.GetTranslation("RateUs_Rate_Title");
			descriptionLabel.text = LocalizationManager.GetTranslation("RateUs_Intro_Description");
			gameObject.SetActive(true);
		}

		public void Terminate()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Each star button passes its number, 1 to 5.
		/// </summary>
		public void OnStarBtn(int stars)
		{
			ExternalAnalytics.LogRateStars(stars, Timeline.DataService.PublishedPhotosCount, Timeline.DataService.PublishedPhotosOfYouCount);
			if (onRate != null)
			{
				onRate(stars);
			}
		}
	}
}
