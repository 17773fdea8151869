using RalmeNex.MySelfieStory2.Privilege;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Preview of the next privilege card with the points collected towards it, kept current while
	/// shown.
	/// </summary>
	public class NextPrivelegeCardView : MonoBehaviour
	{
		public BundleSpriteView cardImageView;
		public TextMeshProUGUI pointsLabel;
		public TextMeshProUGUI targetLabel;
		public TextMeshProUGUI descriptionLabel;
		public ProgressBarView progressBar;

		private StorePrivilegeCardViewModel.NextPrivilegeCard Card { get; set; }

		/// <summary>
		/// Showing the same card again keeps a single progress handler.
		/// </summary>
		public void Show(StorePrivilegeCardViewModel.NextPrivilegeCard card)
		{
			if (Card != null)
			{
				Card.onProgressUpdated -= UpdateProgress;
			}

			Card = card;
			cardImageView.Show(Card.Image);
			pointsLabel.text = Card.PointsText;
			descriptionLabel.text = Card.Description;
			UpdateProgress();
			Card.onProgressUpdated += UpdateProgress;

			gameObject.SetActive(true);
		}

		public void Hide()
		{
			if (Card != null)
			{
				Card.onProgressUpdated -= UpdateProgress;
				Card = null;
			}
			cardImageView.Hide();
			gameObject.SetActive(false);
		}

		private void UpdateProgress()
		{
			targetLabel.text = Card.TargetText;
			progressBar.SetValue(Card.Progress);
		}
	}
}
