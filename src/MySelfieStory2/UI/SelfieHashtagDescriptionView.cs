/*
 * Fills a hashtag cell when the scroll view makes it visible, and clears and hides it when the
 * scroll view takes it away. Every label and mark is set again on each show, so nothing from the
 * cell's previous hashtag remains.
 */
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Table cell for one hashtag in the hashtags panel: relevance and views growth, or how many
	/// photos unlock it, with the new and published marks.
	/// </summary>
	public class SelfieHashtagDescriptionView : TableScrollViewCell
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI relevanceLabel;
		public TextMeshProUGUI viewsGrowthLabel;
		public TextMeshProUGUI unlockLabel;
		public TextMeshProUGUI newLabel;
		public TextMeshProUGUI publishedLabel;
		public GameObject unlockedView;
		public GameObject lockedView;
		public GameObject newView;
		public GameObject publishedView;

		private SelfieHashtagDescription ViewModel { get; set; }

		public override void SetVisible(object data)
		{
			// Data of any other type returns before any label is written or the cell is activated.
			ViewModel = data as SelfieHashtagDescription;
			if (ViewModel == null)
			{
				return;
			}

			titleLabel.text = ViewModel.Title;
			relevanceLabel.text = ViewModel.RelevancyText;
			viewsGrowthLabel.text = ViewModel.ViewsGrowthText;
			unlockLabel.text = ViewModel.SelfieLeftCountToUnlockText;
			newLabel.text = ViewModel.IsNewText;
			publishedLabel.text = ViewModel.IsPublishedText;

			// Exactly one of the unlocked and locked views is active. The unlock label text is
			// written even when the hashtag is already unlocked.
			unlockedView.SetActive(ViewModel.IsUnlocked);
			lockedView.SetActive(!ViewModel.IsUnlocked);
			newView.SetActive(ViewModel.IsNew);
			publishedView.SetActive(ViewModel.IsPublished);

			gameObject.SetActive(true);
		}

		public override void SetInvisible()
		{
			ViewModel = null;
			gameObject.SetActive(false);
		}
	}
}
