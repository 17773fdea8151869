/*
 * Announces a privilege card change. Init compares the card the caller had with the current card
 * and, when they are equal, calls back at once with that card instead of showing the screen.
 * Otherwise the screen builds a fresh card view from the prefab on each appearance and destroys it
 * when it disappears, and the finish callback gets the current card once.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.UI;
using System;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class NewPrivilegeCardViewController : UIViewController
        {
            public TextMeshProUGUI title;
            public TextMeshProUGUI description;
            public TextMeshProUGUI closeBtnLabel;
            public RectTransform cardRootTransform;
            public PrivilegeCardDetailsView cardViewPrefab;

            PrivilegeCardDetailsView cardView;

            System.Action<CardType> finishCallback;

            public NewPrivilegeCardViewModel ViewModel
            {
                get;
                private set;
            }

            public void Init(CardType previousCard, System.Action<CardType> finishCallback)
            {
                // Equal cards mean no change; the callback gets previousCard, which here equals
                // the current card.
                if (previousCard == CardService.CurrentCard)
                {
                    if (finishCallback != null) { finishCallback(previousCard); }
                    return;
                }
                this.finishCallback = finishCallback;
                NavigationController.Push(this);
            }

            public override void ViewWillAppear()
            {
                // Created on first appearance and refreshed, not rebuilt, on later ones.
                if(ViewModel == null)
                {
                    ViewModel = new NewPrivilegeCardViewModel();
                }
                else
                {
                    ViewModel.Refresh();
                }
                // A new instance is made on each appearance and destroyed in ViewDidDisappear, so
                // these two steps must stay paired.
                cardView = Instantiate(cardViewPrefab, cardRootTransform);
                cardView.SetVisible(ViewModel.Card);
                title.text = ViewModel.TitleText;
                description.text = ViewModel.DescriptionText;
                closeBtnLabel.text = ViewModel.CloseButtonLabel;

                base.ViewWillAppear();
            }

            public override void ViewDidDisappear()
            {
                base.ViewDidDisappear();

                if (finishCallback != null)
                {
                    // Reports the current card at close time rather than the card shown, and
                    // clears the callback so it fires once.
                    finishCallback(CardService.CurrentCard);
                    finishCallback = null;
                }

                cardView.SetInvisible();
                Destroy(cardView.gameObject);
                cardView = null;
            }
        }
    }
}
