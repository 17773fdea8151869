/*
 * Lists privilege cards in a table, with the current card at the top in its own prefab and the
 * other cards below, along with the points balance. InitWithCard records a card to scroll to once
 * the screen has appeared, and Init does the same with no target. All cells are rebuilt on each
 * appearance and removed on disappearance, where the target is also cleared.
 */
using RalmeNex.MySelfieStory2.Privilege;
using RalmeNex.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class PrivilegeCardsViewController : UIViewController
        {
            public TextMeshProUGUI pointsBalanceLabel;
            public TableScrollView cardListView;
            public CurrentPrivilegeCardDetailsView topCardViewPrefab;
            public PrivilegeCardDetailsView cardViewPrefab;
            List<TableScrollView.Cell> cells = new List<TableScrollView.Cell>();
            CardType targetCardType = CardType.None;

            public PrivilegeCardsViewModel ViewModel
            {
                get;
                private set;
            }

            public void InitWithCard(CardType card)
            {
                targetCardType = card;
                NavigationController.Push(this);
            }
            public void Init()
            {
                InitWithCard(CardType.None);
            }

            public override void ViewWillAppear()
            {
                if (ViewModel == null)
                {
                    ViewModel = new PrivilegeCardsViewModel();
                }
                else
                {
                    ViewModel.Refresh();
                }
                // The top cell is added first, so the search in ViewDidAppear checks it before the
                // others.
                cells.Add(cardListView.AddData(ViewModel.TopCard, topCardViewPrefab));
                cells.AddRange(cardListView.AddDataList(ViewModel.OtherCards, cardViewPrefab));

                pointsBalanceLabel.text = ViewModel.PointsBalanceText;

                base.ViewWillAppear();
            }

            public override void ViewDidAppear()
            {
                if (targetCardType != CardType.None)
                {
                    foreach (var cell in cells)
                    {
                        // Cells whose data is not a PrivilegeCardDetailsViewModel are skipped by
                        // the as-cast.
                        var cardViewModel = cell.Data as PrivilegeCardDetailsViewModel;
                        if (cardViewModel != null && cardViewModel.CardType == targetCardType)
                        {
                            // Scrolls to the first matching cell and stops, so any later match is
                            // ignored.
                            cardListView.GoToCell(cell, Vector2.up);
                            break;
                        }
                    }
                }
                base.ViewDidAppear();
            }

            public override void ViewDidDisappear()
            {
                // Cleared so an appearance that does not come through InitWithCard scrolls
                // nowhere.
                targetCardType = CardType.None;

                cardListView.RemoveCells(cells);
                cells.Clear();
                base.ViewDidDisappear();
            }

        }
    }
}
