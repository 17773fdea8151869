/*
 * Shows the current privilege card's sprite and description, plus the next card when one exists.
 * It redraws both whenever the view model reports a card change. The view model is created on the
 * first Init and kept across Terminate, which only unsubscribes and hides the next-card view. The
 * two buttons open the privilege cards view, either in general or at the next card's type.
 */
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Privilege;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
    public class StorePrivilegeCardController : MonoBehaviour
    {
        public NextPrivelegeCardView nextCardView;
        public TextMeshProUGUI currentCardBtnLabel;
        public Image currentCardImage;
        public List<Sprite> cardSprites;
        public PrivilegeCardsViewController privilegeCardsViewController;

        private StorePrivilegeCardViewModel viewModel;

        public void Init()
        {
            if (viewModel == null)
            {
                viewModel = new StorePrivilegeCardViewModel();
            }
            
            UpdateViews(viewModel.CurrentCard);
            viewModel.onCardUpdated += UpdateViews;
        }

        public void Terminate()
        {
            viewModel.onCardUpdated -= UpdateViews;
            nextCardView.Hide();
        }

        public void OnCurrentCardBtn()
        {
            privilegeCardsViewController.Init();
        }

        public void OnNextCardBtn()
        {
            // Falls back to CardType.None when there is no next card.
            var cardType = CardType.None;
            if (viewModel.NextCard != null)
            {
                cardType = viewModel.NextCard.CardType;
            }
            
            privilegeCardsViewController.InitWithCard(cardType);
        }

        private void UpdateViews(CardType card)
        {
            currentCardBtnLabel.text = viewModel.CurrentCardDescription;
            // The card enum's integer value indexes cardSprites. The list order must therefore
            // follow the enum, with an entry for every value that can occur.
            currentCardImage.sprite = cardSprites[(int)card];
            if (viewModel.NextCard == null)
            {
                nextCardView.Hide();
            }
            else
            {
                nextCardView.Show(viewModel.NextCard);
            }
        }
    }
}
