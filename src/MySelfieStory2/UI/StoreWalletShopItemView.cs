/*
 * A wallet store card. Setup fills the fixed parts from the view model: the icon, a glow colour
 * chosen by currency, the feature badge and the points text. Init then binds the child
 * ShopItemButtonView with the source "wallet" and keeps the reward labels in step with
 * onProductUpdated until Terminate. Setup has to come first, because Init and Terminate read the
 * model it stores.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.Shop;
using UnityEngine.UI;
using TMPro;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.UI
{
	public class StoreWalletShopItemView : MonoBehaviour
	{
		public ShopItemButtonView ShopItemView;
		public TextMeshProUGUI baseRewardLabel;
		public TextMeshProUGUI actualRewardLabel;
		public TextMeshProUGUI cardRewardDescription;
		public BundleSpriteView iconView;
		public Image backgroundImage;
		public Image glowImage;

		public Color coinsGlowColor;
		public Color diamondsGlowColor;

		public Color defaultColor;
		public Color recommendedColor;

		public GameObject featureView;
		public TextMeshProUGUI featureLabel;
		public TextMeshProUGUI pointsLabel;

	    public RectTransform rectTransform;

	    public RectTransform RectTransform
	    {
	        get
	        {
	            if (rectTransform == null)
	            {
	                rectTransform = transform as RectTransform;
	            }

	            return rectTransform;
	        }
	    }

		public StoreWalletShopItemViewModel ViewModel { get; private set; }

		public void Setup(StoreWalletShopItemViewModel viewModel)
		{
			ViewModel = viewModel;

			iconView.Show(ViewModel.Icon);
		    // Diamonds get their own glow colour; every other currency uses the coins colour.
		    glowImage.color = ViewModel.BaseReward.CurrencyId == WalletMoneyType.Diamonds ?
		        diamondsGlowColor : coinsGlowColor;

            featureLabel.text = ViewModel.FeatureText;
			featureView.SetActive(ViewModel.IsFeatured);
			pointsLabel.text = ViewModel.PointsText;
		}

		public void Init()
		{
			ShopItemView.InitWithShopItem(ViewModel.ShopItem, "wallet");
			UpdateRewardView();
		    ViewModel.onProductUpdated += UpdateRewardView;
		}

		public void Terminate()
		{
		    ViewModel.onProductUpdated -= UpdateRewardView;
			ShopItemView.Terminate();
		}

		public void SetRecommended(bool isRecommended)
		{
			// Only the background colour marks a recommended card.
			backgroundImage.color = isRecommended ? recommendedColor : defaultColor;
		}
			
		private void UpdateRewardView()
		{
            // Example: with base 100 and actual 120, both reward labels and the description are
            // shown. With base 100 and actual 100, only the actual label is shown, and it carries
            // the base text.
            if (ViewModel.ActualReward.Amount != ViewModel.BaseReward.Amount)
            {
                baseRewardLabel.text = ViewModel.BaseRewardText;
                actualRewardLabel.text = ViewModel.ActualRewardText;
                baseRewardLabel.gameObject.SetActive(true);
                cardRewardDescription.text = ViewModel.ActualRewardDescription;
                cardRewardDescription.gameObject.SetActive(true);
            }
            else
            {
                baseRewardLabel.gameObject.SetActive(false);
                actualRewardLabel.text = ViewModel.BaseRewardText;
                cardRewardDescription.gameObject.SetActive(false);
            }
        }
	}
}
