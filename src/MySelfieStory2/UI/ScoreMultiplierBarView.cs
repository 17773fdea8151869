using RalmeNex.MySelfieStory2.BallsGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Score multiplier of the level: the current factor, the ball it counts and the way to the
	/// next factor. Hidden for levels without a multiplier.
	/// </summary>
	public class ScoreMultiplierBarView : MonoBehaviour
	{
		public TextMeshProUGUI multiplierLabel;
		public Image ballIconImage;
		public ProgressBarView progressBar;
		public TaskIconsConfig taskIconsConfig;

		public void Setup(ScoreMultiplier multiplier)
		{
			gameObject.SetActive(multiplier.IsActivated);
			if (!multiplier.IsActivated)
			{
				return;
			}

			ballIconImage.sprite = taskIconsConfig.GetSpriteByTaskConfig(multiplier.Config);
			UpdateBar(multiplier);
		}

		public void UpdateBar(ScoreMultiplier multiplier)
		{
			if (!multiplier.IsActivated)
			{
				return;
			}

			multiplierLabel.text = string.Format("x{0}", multiplier.Current);
			// FullProgress counts whole targets, so its fraction above the reached factor is the way
			// to the next one; e.g. 2.25 shows x3 with a quarter-filled bar.
			progressBar.SetValue(multiplier.FullProgress - (multiplier.Current - 1));
		}
	}
}
