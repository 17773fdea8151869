/*
 * Shows promotions in a table, one cell per promotion from the view model, with an empty-state
 * view when there are none. The view model is created on first appearance and refreshed on later
 * ones. Cells are added on each appearance and removed on disappearance, and each opening of the
 * screen logs an analytics event.
 */
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        public class PromotionsViewController : UIViewController
        {
            public TextMeshProUGUI title;
            public TextMeshProUGUI emptyLabel;
            public TableScrollView promoListView;
            public PromotionStoreItemView promoItemPrefab;
            public GameObject noPromoViews;

            List<TableScrollView.Cell> cells = new List<TableScrollView.Cell>();

            public PromotionStoreViewModel ViewModel
            {
                get;
                private set;
            }

            public override void ViewWillAppear()
            {
                title.text = Localization.LocalizationManager.GetTranslation("Promotions_Title_Label");
                emptyLabel.text = Localization.LocalizationManager.GetTranslation("Promotions_Empty_Label");

                if (ViewModel == null)
                {
                    ViewModel = new PromotionStoreViewModel();
                }
                else
                {
                    ViewModel.Refresh();
                }
                // Cells are tracked so ViewDidDisappear removes exactly these; without that
                // removal, each visit would add another copy of every promotion.
                cells.AddRange(promoListView.AddDataList(ViewModel.Promotions, promoItemPrefab));
                // The empty-state view follows the count read after the refresh above.
                noPromoViews.SetActive(ViewModel.Promotions.Count == 0);

                base.ViewWillAppear();
            }

            public override void ViewDidAppear()
            {
                base.ViewDidAppear();
                ExternalAnalytics.LogPromotionsStoreOpened();
            }

            public override void ViewDidDisappear()
            {
                promoListView.RemoveCells(cells);
                cells.Clear();
                base.ViewDidDisappear();
            }
        }
    }
}
