/*
 * Shows a selfie's hashtags in a scrolling table beside a shop item button. It switches between a
 * matched-hashtag view and a no-hashtags view as the view model reports changes. Init fills the
 * labels, creates the view model, sets up the shop button, applies the current matched state and
 * then subscribes to changes. Terminate undoes these steps in reverse and disposes the view model.
 * SetActive fills the table on show, scrolling to the first unpublished hashtag, and clears it on
 * hide.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class SelfieHashtagsPanelController : MonoBehaviour
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI description;
        public TextMeshProUGUI matchHashtagLabel;
        public TextMeshProUGUI noHashtagsLabel;

        public TableScrollView tableView;
        public SelfieHashtagDescriptionView hashtagViewPrefab;
        public ShopItemButtonView shopItemView;
        public GameObject matchHashtagView;
        public GameObject noHashtagsView;

        private SelfieHashtagsMatchViewModel viewModel;
        private bool isActive;

        public void Init(string selfieId)
        {
            title.text = LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_Title");
            description.text = LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_Description");
            matchHashtagLabel.text = LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_MatchHashtags_Label");
            noHashtagsLabel.text = LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_NoHashtags_Label");

            viewModel = new SelfieHashtagsMatchViewModel(selfieId);
            shopItemView.InitWithShopItem(viewModel.ShopItem, viewModel.SelfieId);
            // Applies the current state at once, so the views are correct before any change event
            // arrives.
            OnMatchedHashtagExistHandler(viewModel.MatchedHashtagExist);
            viewModel.onMatchedHashtagExist += OnMatchedHashtagExistHandler;
        }

        public void Terminate()
        {
            shopItemView.Terminate();
            viewModel.onMatchedHashtagExist -= OnMatchedHashtagExistHandler;
            viewModel.Dispose();
            viewModel = null;
        }

        public void SetActive(bool activate)
        {
            if (isActive == activate)
            {
                return;
            }
            
            isActive = activate;

            if (isActive)
            {
                // Stays 0 when every hashtag is published or when the first one is unpublished,
                // and neither case scrolls. For example, published, published, unpublished gives
                // 2, so the table scrolls to the third cell.
                var firstUnattachedIndex = 0;
                for (int i = 0; i < viewModel.Hashtags.Count; i++) {
                    var hashtag = viewModel.Hashtags[i];
                    if (!hashtag.IsPublished)
                    {
                        firstUnattachedIndex = i;
                        break;
                    }
                }
                
                var cells = tableView.AddDataList(viewModel.Hashtags, hashtagViewPrefab);
                if (firstUnattachedIndex > 0)
                {
                    var half = 0.5f*Vector2.one;
                    // Uses the hashtag's index in Hashtags as the index into the returned cells.
                    tableView.GoToCell(cells[firstUnattachedIndex], half, half, true);
                }
                ExternalAnalytics.LogHashtagsStoreOpened(viewModel.SelfieId);
            }
            else
            {
                tableView.RemoveAllCells();
            }
            
            // Unlike the comments and shares panels, this panel toggles its GameObject after the
            // table is filled or cleared.
            gameObject.SetActive(isActive);
        }

        private void OnMatchedHashtagExistHandler(bool exist)
        {
            matchHashtagView.SetActive(exist);
            noHashtagsView.SetActive(!exist);
            // When nothing matches, the shop button is terminated and made non-interactable. A
            // later true event only re-enables the button and does not call InitWithShopItem
            // again.
            if (!exist)
            {
                shopItemView.Terminate();
            }
            
            //Disable purchase button
            shopItemView.buyButton.interactable = exist;
        }
    }
}
