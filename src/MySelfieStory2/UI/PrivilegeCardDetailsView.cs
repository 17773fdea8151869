using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.UI;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Table cell for one privilege card: the card with its holder and number, how to get it, and
	/// the features it gives; features the card lacks are hidden.
	/// </summary>
	public class PrivilegeCardDetailsView : TableScrollViewCell
	{
		public BundleSpriteView cardImageView;
		public TextMeshProUGUI holderNameLabel;
		public TextMeshProUGUI cardNumberLabel;
		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI coinsOffLabel;
		public TextMeshProUGUI diamondsOffLabel;
		public TextMeshProUGUI lessAdsLabel;
		public TextMeshProUGUI selectedItemsLabel;
		public TextMeshProUGUI premiumItemsLabel;

		public PrivilegeCardDetailsViewModel ViewModel { get; private set; }

		public override void SetVisible(object data)
		{
			ViewModel = data as PrivilegeCardDetailsViewModel;
			if (ViewModel == null)
			{
				return;
			}

			cardImageView.Show(ViewModel.Image);
			holderNameLabel.text = ViewModel.CardHolderName;
			cardNumberLabel.text = ViewModel.CardNumber;
			descriptionLabel.text = ViewModel.Description;

			SetFeature(coinsOffLabel, ViewModel.FeatureDescription_CoinsOff);
			SetFeature(diamondsOffLabel, ViewModel.FeatureDescription_DiamondsOff);
			SetFeature(lessAdsLabel, ViewModel.FeatureDescription_LessAds);
			SetFeature(selectedItemsLabel, ViewModel.FeatureDescription_SelectedItems);
			SetFeature(premiumItemsLabel, ViewModel.FeatureDescription_PremiumItems);

			gameObject.SetActive(true);
		}

		public override void SetInvisible()
		{
			cardImageView.Hide();
			ViewModel = null;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// A feature without a description is one the card does not give.
		/// </summary>
		private void SetFeature(TextMeshProUGUI label, string description)
		{
			label.text = description;
			label.gameObject.SetActive(!string.IsNullOrEmpty(description));
		}
	}
}
