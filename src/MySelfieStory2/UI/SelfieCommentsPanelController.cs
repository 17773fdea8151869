/*
 * Shows a selfie's comment authors in a scrolling table, which is filled when the panel is
 * activated and emptied when it is deactivated. Init sets the localized texts and creates the view
 * model for one selfie id. Terminate disposes that view model, so Init must run before
 * SetActive(true). On the first showing after Init, the table scrolls to the first unlocked
 * author. Every activation logs an analytics event.
 */
using UnityEngine;
using TMPro;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;

namespace RalmeNex.MySelfieStory2.UI
{
    public class SelfieCommentsPanelController : MonoBehaviour
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI description;
        public TableScrollView tableView;
        public SelfieAuthorDescriptionView authorViewPrefab;

        private SelfieCommentsAuthorsViewModel viewModel;
        /// <summary>
        /// Set after the first activation since Init and cleared by Terminate, so the scroll to an
        /// unlocked author happens once per Init.
        /// </summary>
        private bool wasShown;
        private bool isActive;

        public void Init(string selfieId)
        {
            title.text = LocalizationManager.GetTranslation("Selfie_Comments_Panel_Title");
            description.text = LocalizationManager.GetTranslation("Selfie_Comments_Panel_Description");
            viewModel = new SelfieCommentsAuthorsViewModel(selfieId);
        }

        public void Terminate()
        {
            viewModel.Dispose();
            viewModel = null;
            wasShown = false;
        }

        public void SetActive(bool activate)
        {
            // A repeated call with the same value returns early, so cells are not added twice and
            // the event is not logged twice.
            if (isActive == activate)
            {
                return;
            }

            isActive = activate;

            gameObject.SetActive(isActive);

            if (isActive)
            {
                var cells = tableView.AddDataList(viewModel.Authors, authorViewPrefab);
                if (!wasShown)
                {
                    // Scrolls to the first author with IsUnlocked set. If no author is unlocked,
                    // the table stays where AddDataList left it.
                    foreach (var cell in cells)
                    {
                        var author = cell.Data as SelfieCommentsAuthorDescription;
                        if (author != null && author.IsUnlocked)
                        {
                            var half = 0.5f * Vector2.one;
                            tableView.GoToCell(cell, half, half, true);
                            break;
                        }
                    }
                    wasShown = true;
                }
                ExternalAnalytics.LogCommentsStoreOpened(viewModel.SelfieId);
            }
            else
            {
                tableView.RemoveAllCells();
            }
        }
    }
}
