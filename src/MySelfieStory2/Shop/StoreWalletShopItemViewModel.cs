/*
 * View model for one wallet store product. The constructor reads feature type, privilege points,
 * payment, icon and base reward from the store config. It then derives the actual reward from the
 * current privilege card and pushes it into a ShopItem. Card changes recompute the reward and
 * product, and purchase completion is relayed to onPurchaseFinished with only the receipt. Dispose
 * must be called to drop both subscriptions.
 */
using RalmeNex.AssetBundles;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.Shop;
using RalmeNex.Utils;

namespace RalmeNex.MySelfieStory2.Shop
{
	public class StoreWalletShopItemViewModel
	{
		public System.Action<Receipt> onPurchaseFinished;
		public System.Action onProductUpdated;
		public ShopItem ShopItem;
		private StoreConfig.FeatureType featureType;

		public StoreWalletShopItemViewModel(string productId)
		{
			ProductId = productId;
			featureType = ConfigService.GetFeatureForProductId(ProductId);
			PrivilegePoints = ConfigService.GetPrivilegePointsForProductId(ProductId);
			var paymentMethod = ConfigService.GetPaymentForProductId(ProductId);
			Icon = new BundleSprite(ConfigService.GetIconId(ProductId), ConfigService.GetIconPath(ProductId));
			BaseReward = ConfigService.GetRewardForProductId(ProductId);
			// Points and PrivilegePoints come from the same config call, so they hold the same
			// value.
			Points = ConfigService.GetPrivilegePointsForProductId(ProductId);
			// ShopItem must exist before the first reward update, because
			// UpdateActualRewardWithCard only sets the product when ShopItem is not null.
			ShopItem = new ShopItem(paymentMethod);
			UpdateActualRewardWithCard(CardService.CurrentCard);
			ShopItem.onPurchaseFinished += OnFinishPurchaseHandler;
			CardService.SubscribeForCardUpdated(UpdateActualRewardWithCard);
		}

		public string ProductId
		{
			get;
			private set;
		}
		public int PrivilegePoints
		{
			get;
			private set;
		}
		public WalletMoney BaseReward
		{
			get;
			private set;
		}
		public WalletMoney ActualReward
		{
			get;
			private set;
		}
		public string BaseRewardText
		{
			get
			{
				return BaseReward.FullText;
			}
		}
		public string ActualRewardText
		{
			get
			{
				return ActualReward.FullText;
			}
		}
		public string ActualRewardDescription
		{
			get
			{
				return LocalizationManager.GetTranslation(Terms.Privilege_ByCard_Description((int)CardService.CurrentCard));
			}
		}

		public int Points
		{
			get;
			private set;
		}
		public string PointsText
		{
			get
			{
				string pointsFormat = LocalizationManager.GetTranslation("Privilege_AddPoints_Label_Format");
				return string.Format(pointsFormat, Points);
			}
		}

		public bool IsFeatured
		{
			get { return featureType != StoreConfig.FeatureType.Default; }
		}
		public string FeatureText
		{
			get { return LocalizationManager.GetTranslation(Terms.Store_Feature_Label(featureType.ToString())); }
		}
		public BundleSprite Icon
		{
			get;
			private set;
		}

		public void Dispose()
		{
			if (ShopItem != null)
			{
				ShopItem.onPurchaseFinished -= OnFinishPurchaseHandler;
				// Once ShopItem is null, a late card update only recomputes ActualReward without
				// touching any product.
				ShopItem = null;
			}
			CardService.UnsubscribeForCardUpdated(UpdateActualRewardWithCard);
		}

		private void UpdateActualRewardWithCard(CardType card)
		{
			// The reward is always derived from the unchanged BaseReward, so successive card
			// changes never compound.
			ActualReward = Privilege.ConfigService.GetWalletStoreItemAward(card, BaseReward);
			if (ShopItem != null)
			{
				ShopItem.SetProduct(new WalletProduct(ActualReward, Points));
				if (onProductUpdated != null)
				{
					onProductUpdated();
				}
			}
		}

		private void OnFinishPurchaseHandler(ShopItem shopItem, Receipt r)
		{
			if (onPurchaseFinished != null)
			{
				onPurchaseFinished(r);
			}
		}
	}
}
