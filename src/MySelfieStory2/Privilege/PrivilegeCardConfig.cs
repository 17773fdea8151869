/*
 * Reads privilege-card settings (unlock points and feature perks per card type) and answers card
 * questions from them. The card list is loaded lazily from a Resources asset through
 * RemoteConfigService on first access and then cached in a static field. Card progression is None,
 * then Pink, Gold, Platinum and Diamond. The current card is the highest type whose unlock points
 * the player has reached. Icon ids and paths are derived from the card type's integer value.
 */
namespace RalmeNex.MySelfieStory2.Privilege
{
	using UnityEngine;
	using System.Collections.Generic;
	using RemoteConfig;

	[System.Serializable]
	public class CardConfig
	{
		public CardType cardType;
		public int unlockPoints;

		public CardFeatures features;

		[System.Serializable]
		public struct CardFeatures
		{
			public float coinsOffPercent;
			public float diamondsOffPercent;
			public float lessAdsPercent;
			public bool selectedItems;
			public bool premiumItems;
		}
	}

	[System.Serializable]
	public class CardConfigs
	{
		public List<CardConfig> cards;
	}

	public class CardConfigsAsset : ScriptableObject
	{
		public CardConfigs config;
	}

	public class ConfigService
	{
		private const string CARD_CONFIGS_ASSET_PATH = "PrivilegeCards";
		private static CardConfigs cardsConfig;

		private static CardConfigs CardsConfig
		{
			get
			{
				// Loaded only once: the asset's name and its serialized config go to
				// RemoteConfigService.GetJsonObject, and the result is kept for all later calls.
				if (cardsConfig == null)
				{
					var asset = Resources.Load<CardConfigsAsset>(CARD_CONFIGS_ASSET_PATH);
					cardsConfig = RemoteConfigService.GetJsonObject<CardConfigs>(asset.name, asset.config);
				}

				return cardsConfig;
			}
		}

		public static List<CardType> CardTypes
		{
			get
			{
				return new List<CardType> { CardType.Pink, CardType.Gold, CardType.Platinum, CardType.Diamond };
			}
		}

		public static int GetTargetPointsForCard(CardType cardType)
		{
			foreach(var card in CardsConfig.cards)
			{
				if(card.cardType == cardType)
				{
					return card.unlockPoints;
				}
			}

			// A type with no entry in the list, such as None, needs zero points.
			return 0;
		}

		public static CardConfig.CardFeatures GetCardFeatures(CardType cardType)
		{
			foreach(var card in CardsConfig.cards)
			{
				if(card.cardType == cardType)
				{
					return card.features;
				}
			}

			// With no entry for the type, the result has all percents at zero and both flags
			// false.
			return default(CardConfig.CardFeatures);
		}

		public static CardType GetNextCard(CardType cardType)
		{
			switch(cardType)
			{
			case CardType.None:
				return CardType.Pink;

			case CardType.Pink:
				return CardType.Gold;

			case CardType.Gold:
				return CardType.Platinum;

			case CardType.Platinum:
				return CardType.Diamond;

			// Diamond and any other value map to Diamond, so the top card has no successor beyond
			// itself.
			default:
				return CardType.Diamond;
			}
		}

		public static CardType GetCurrentCard(int points)
		{
			var type = CardType.None;
			foreach (var card in CardsConfig.cards)
			{
				// Relies on the enum's numeric order, so list order does not matter. With Pink at
				// 100 and Gold at 500 points, 600 gives Gold, and 50 gives None.
				if (card.unlockPoints <= points && card.cardType > type)
				{
					type = card.cardType;
				}
			}
			return type;
		}

		public static Wallet.WalletMoney GetWalletStoreItemAward(CardType cardType, Wallet.WalletMoney baseAward)
		{
			foreach(var card in CardsConfig.cards)
			{
				if(card.cardType == cardType)
				{
					// Only coins and diamonds take a card percent. Any other currency uses 0,
					// which leaves the amount unchanged apart from rounding.
					var percent = 0f;
					if(baseAward.CurrencyId == Wallet.WalletMoneyType.Coins)
					{
						percent = card.features.coinsOffPercent;
					}
					else if(baseAward.CurrencyId == Wallet.WalletMoneyType.Diamonds)
					{
						percent = card.features.diamondsOffPercent;
					}

					// The percent is a fraction added on top of the base, rounded up: 0.1 on 95
					// coins gives 104.5, which becomes 105.
					var value = Mathf.CeilToInt(percent * baseAward.Amount + baseAward.Amount);
					return new Wallet.WalletMoney(baseAward.CurrencyId, value);
				}
			}

			// If the type has no entry, the base award is returned unchanged.
			return baseAward;
		}

		public static string GetCardIconId(CardType cardType)
		{
			// Uses the enum's integer value, for example "PrivilegeCard_3" for a type whose value
			// is 3.
			return string.Format("PrivilegeCard_{0}", (int)cardType);
		}

		static public readonly string iOSLocalIconsRootUrl = "iOS/Privilege/";
		static public readonly string androidLocalIconsRootUrl = "Android/Privilege/";
		public static string GetCardIconPath(CardType cardType)
		{
			var iconId = GetCardIconId(cardType);
			var localIconsRootUrl = System.IO.Path.Combine(Application.streamingAssetsPath, androidLocalIconsRootUrl);

			// The id is lowercased for the file name under streaming assets, for example
			// ".../Android/Privilege/privilegecard_3".
			return System.IO.Path.Combine(localIconsRootUrl, iconId.ToLower());
		}
	}
}
