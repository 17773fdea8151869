namespace RalmeNex.MySelfieStory2.Privilege
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using RemoteConfig;
	using Localization;
	using Social;
	using Wallet;

	/// <summary>
	/// Serializable data about privilege.
	/// </summary>
	[Serializable]
	public class PrivilegeData
	{
		public int points;
		public int rewardedPoints;
		public int cardNumber;
	}

	/// <summary>
	/// When the current card is None, the Pink card is shown instead.
	/// </summary>
	public class NewPrivilegeCardViewModel
	{
		public NewPrivilegeCardViewModel()
		{
			var currentCard = CardService.CurrentCard;
			Card = new PrivilegeCardDetailsViewModel(currentCard == CardType.None ? CardType.Pink : currentCard);
			TitleText = LocalizationManager.GetTranslation("Privilege_NewCard_Title_Label");
			DescriptionText = LocalizationManager.GetTranslation("Privilege_NewCard_Description_Label");
			CloseButtonLabel = LocalizationManager.GetTranslation("Privilege_NewCard_CloseButton_Label");
		}

		public string TitleText { get; private set; }
		public string DescriptionText { get; private set; }
		public string CloseButtonLabel { get; private set; }
		public PrivilegeCardDetailsViewModel Card { get; private set; }

		/// <summary>
		/// A new card view model is built only when the current card (with None shown as Pink) has
		/// changed.
		/// </summary>
		public void Refresh()
		{
			var currentCard = CardService.CurrentCard;
			currentCard = currentCard == CardType.None ? CardType.Pink : currentCard;
			if(currentCard != Card.CardType)
			{
				Card = new PrivilegeCardDetailsViewModel(currentCard);
			}
		}
	}

	public class PrivilegeCardDetailsViewModel
	{
		public PrivilegeCardDetailsViewModel(CardType card)
		{
			CardType = card;

			// The holder name comes from the Facebook profile when one is present, otherwise from
			// the localized hero name.
			var socialNetwork = SocialNetworks.GetSocialNetworkByType(SocialNetworkType.Facebook);
			if (socialNetwork.UserProfile != null)
			{
				CardHolderName = socialNetwork.UserProfile.Fullname;
			}
			else
			{
				CardHolderName = LocalizationManager.GetTranslation("HeroName_Label");
			}

			CardNumber = DataService.CardNum.ToString();

			// Pink gets a fixed first-card text. Other cards use a per-card format filled with
			// their unlock points.
			if (CardType == CardType.Pink)
			{
				Description = LocalizationManager.GetTranslation("Privilege_GetFirstCard_Description");
			}
			else
			{
				var txt = LocalizationManager.GetTranslation(Terms.Privilege_GetPointsForCard_Description_Format((int)CardType));
				Description = string.Format(txt, ConfigService.GetTargetPointsForCard(CardType));
			}

			Image = new AssetBundles.BundleSprite(ConfigService.GetCardIconId(CardType), ConfigService.GetCardIconPath(CardType));

			var features = ConfigService.GetCardFeatures(CardType);
			// Each feature block sets its description and hint only when the feature is enabled;
			// otherwise both stay null.
			if (features.coinsOffPercent > 0)
			{
				// The fraction is shown as a whole percent: 0.15 becomes 15.
				var percent = Mathf.RoundToInt(features.coinsOffPercent * 100f);
				var description = LocalizationManager.GetTranslation("Privilege_Feature_Coins_Description_Format");
				FeatureDescription_CoinsOff = string.Format(description, percent);
				var hint = LocalizationManager.GetTranslation("Privilege_Feature_Coins_Hint_Format");
				FeatureHint_CoinsOff = string.Format(hint, percent);
			}

			if (features.diamondsOffPercent > 0)
			{
				var percent = Mathf.RoundToInt(features.diamondsOffPercent * 100f);
				var description = LocalizationManager.GetTranslation("Privilege_Feature_Diamonds_Description_Format");
				FeatureDescription_DiamondsOff = string.Format(description, percent);
				var hint = LocalizationManager.GetTranslation("Privilege_Feature_Diamonds_Hint_Format");
				FeatureHint_DiamondsOff = string.Format(hint, percent);
			}

			if (features.lessAdsPercent > 0)
			{
				var percent = Mathf.RoundToInt(features.lessAdsPercent * 100f);
				var description = LocalizationManager.GetTranslation("Privilege_Feature_LessAds_Description_Format");
				FeatureDescription_LessAds = string.Format(description, percent);
				var hint = LocalizationManager.GetTranslation("Privilege_Feature_LessAds_Hint_Format");
				FeatureHint_LessAds = string.Format(hint, percent);
			}

			if (features.selectedItems)
			{
				FeatureDescription_SelectedItems = LocalizationManager.GetTranslation("Privilege_Feature_Selected_Description");
				FeatureHint_SelectedItems = LocalizationManager.GetTranslation("Privilege_Feature_Selected_Hint");
			}

			if (features.premiumItems)
			{
				FeatureDescription_PremiumItems = LocalizationManager.GetTranslation("Privilege_Feature_Premium_Description");
				FeatureHint_PremiumItems = LocalizationManager.GetTranslation("Privilege_Feature_Premium_Hint");
			}

			OtherCardsText = LocalizationManager.GetTranslation("Privilege_OtherCards_Label");
		}

		public string Title
		{
			get
			{
				var localizationProp = WasActivated ? "Privilege_YourCard_Label" : "Privilege_GetFirstCard_Label";
				return LocalizationManager.GetTranslation(localizationProp);
			}
		}

		public string OtherCardsText { get; private set; }
		public CardType CardType { get; private set; }
		public AssetBundles.BundleSprite Image { get; private set; }
		public string CardHolderName { get; private set; }
		public string CardNumber { get; private set; }
		public string Description { get; private set; }

		public string FeatureDescription_CoinsOff { get; private set; }
		public string FeatureDescription_DiamondsOff { get; private set; }
		public string FeatureDescription_LessAds { get; private set; }
		public string FeatureDescription_SelectedItems { get; private set; }
		public string FeatureDescription_PremiumItems { get; private set; }

		public string FeatureHint_CoinsOff { get; private set; }
		public string FeatureHint_DiamondsOff { get; private set; }
		public string FeatureHint_LessAds { get; private set; }
		public string FeatureHint_SelectedItems { get; private set; }
		public string FeatureHint_PremiumItems { get; private set; }

		/// <summary>
		/// Activated means at or below the current card in enum order, the same order
		/// GetCurrentCard relies on.
		/// </summary>
		public bool WasActivated { get { return CardType <= CardService.CurrentCard; } }
	}

	public class PrivilegeCardsViewModel
	{
		public PrivilegeCardsViewModel()
		{
			CurrentCard = CardService.CurrentCard;

			// The top card is the current card, or Pink when there is none yet.
			TopCard = new PrivilegeCardDetailsViewModel(
				CurrentCard == CardType.None ? CardType.Pink : CurrentCard);

			var cardTypes = ConfigService.CardTypes;
			OtherCards = new List<PrivilegeCardDetailsViewModel>();
			// OtherCards keeps the ConfigService.CardTypes order, without the top card.
			foreach (var cardType in cardTypes)
			{
				if(cardType != TopCard.CardType)
				{
					OtherCards.Add(new PrivilegeCardDetailsViewModel(cardType));
				}
			}

			var points_format = LocalizationManager.GetTranslation("Privilege_PointsBalance_Label_Format");
			PointsBalanceText = string.Format(points_format, DataService.TotalPoints);
		}

		public CardType CurrentCard { get; private set; }
		public string PointsBalanceText { get; private set; }
		public PrivilegeCardDetailsViewModel TopCard { get; private set; }
		public List<PrivilegeCardDetailsViewModel> OtherCards { get; private set; }

		/// <summary>
		/// The card view models are reused rather than rebuilt, so the list order changes after a
		/// card change. The points balance is refreshed on every call.
		/// </summary>
		public void Refresh()
		{
			var currentCard = CardService.CurrentCard;
			if(currentCard != CurrentCard)
			{
				CurrentCard = currentCard;
				// The old top card is appended before the search so that every card is a
				// candidate. The matching model is then moved out of the list to become TopCard.
				OtherCards.Add(TopCard);

				for (var i = 0; i < OtherCards.Count; ++i)
				{
					var viewModel = OtherCards[i];
					if (viewModel.CardType == CurrentCard)
					{
						TopCard = viewModel;
						OtherCards.RemoveAt(i);
					}
				}
			}

			var points_format = LocalizationManager.GetTranslation("Privilege_PointsBalance_Label_Format");
			PointsBalanceText = string.Format(points_format, DataService.TotalPoints);
		}
	}

	public class StorePrivilegeCardViewModel
	{
		/// <summary>
		/// Tracks points toward one target card, and raises onProgressUpdated when the total
		/// changes.
		/// </summary>
		public class NextPrivilegeCard
		{
			public Action onProgressUpdated;

			public NextPrivilegeCard(CardType cardType)
			{
				CardType = cardType;
				CurrentPoints = DataService.TotalPoints;
				TargetPoints = ConfigService.GetTargetPointsForCard(cardType);

				initialPoints = ConfigService.GetTargetPointsForCard(CardService.CurrentCard);

				PointsText = LocalizationManager.GetTranslation("Privilege_Points_Label");

				var descriptionTxt = LocalizationManager.GetTranslation(Terms.Privilege_GetPointsForCard_Description_Format((int)CardType));
				Description = string.Format(descriptionTxt, TargetPoints);

				Image = new AssetBundles.BundleSprite(ConfigService.GetCardIconId(CardType), ConfigService.GetCardIconPath(CardType));

				// Stays subscribed until Dispose is called.
				DataService.SubscribeForTotalPointsUpdated(OnPointsUpdated);
			}

			public CardType CardType { get; private set; }
			public int CurrentPoints { get; private set; }
			public int TargetPoints { get; private set; }
			public AssetBundles.BundleSprite Image;

			public string PointsText { get; private set; }
			public string TargetText { get { return string.Format("{0} / {1}", CurrentPoints, TargetPoints); } }
			public string Description { get; private set; }
			/// <summary>
			/// Example: 150 of 300 points gives 0.5. Anything above the target is clamped to 1.
			/// </summary>
			public float Progress { get { return Mathf.Clamp01((float)(CurrentPoints) / TargetPoints); } }

			public void Dispose()
			{
				onProgressUpdated = null;
				DataService.UnsubscribeForTotalPointsUpdated(OnPointsUpdated);
			}

			private void OnPointsUpdated(int totalPoints)
			{
				if(CurrentPoints != totalPoints)
				{
					CurrentPoints = totalPoints;
					if(onProgressUpdated != null)
					{
						onProgressUpdated();
					}
				}
			}
			private int initialPoints;
		};

		public Action<CardType> onCardUpdated;

		public StorePrivilegeCardViewModel()
		{
			RefreshCard(CardService.CurrentCard);
			CardService.SubscribeForCardUpdated(RefreshCard);
		}

		public CardType CurrentCard { get; private set; }

		public string CurrentCardDescription
		{
			get { return LocalizationManager.GetTranslation(Terms.Privilege_CurrentCard_Store_Description((int)CurrentCard)); }
		}

		public NextPrivilegeCard NextCard { get; private set; }

		/// <summary>
		/// Also runs as the CardService callback. The old NextCard is disposed first so its points
		/// subscription is dropped before a new one is made.
		/// </summary>
		private void RefreshCard(CardType card)
		{
			CurrentCard = card;

			if (NextCard != null)
			{
				NextCard.Dispose();
			}

			var nextCardType = ConfigService.GetNextCard(CurrentCard);

			// GetNextCard returns the same type for the top card, so in that case there is no next
			// card to show.
			NextCard = nextCardType == CurrentCard ? null : new NextPrivilegeCard(nextCardType);

			if (onCardUpdated != null)
			{
				onCardUpdated(CurrentCard);
			}
		}

		/// <summary>
		/// Drops both this object's card subscription and the NextCard's points subscription.
		/// </summary>
		public void Dispose()
		{
			CardService.UnsubscribeForCardUpdated(RefreshCard);

			if(NextCard != null)
			{
				NextCard.Dispose();
			}
		}
	}

}
