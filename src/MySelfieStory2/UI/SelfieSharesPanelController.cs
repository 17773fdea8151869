/*
 * Shows a selfie's shares in a scrolling table, which is filled when the panel is activated and
 * emptied when it is deactivated. Init sets the localized texts and creates the view model for the
 * selfie id. Terminate disposes the view model and sets it to null, so Init must come before
 * SetActive(true). Each activation logs a shares-store-opened analytics event with the selfie id.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using UnityEngine;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class SelfieSharesPanelController : MonoBehaviour
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI description;
        public TableScrollView tableView;
        public SelfieShareDescriptionView shareViewPrefab;

        private SelfieShareDescriptionsViewModel viewModel;
        private bool isActive;

        public void Init(string selfieId)
        {
            title.text = LocalizationManager.GetTranslation("Selfie_Shares_Panel_Title");
            description.text = LocalizationManager.GetTranslation("Selfie_Shares_Panel_Description");
            viewModel = new SelfieShareDescriptionsViewModel(selfieId);
        }

        public void Terminate()
        {
            viewModel.Dispose();
            viewModel = null;
        }

        public void SetActive(bool activate)
        {
            // A repeated call with the same value returns early, so cells are never added twice.
            if (isActive == activate)
            {
                return;
            }
            
            isActive = activate;
            // The GameObject is switched on or off before the table is filled or cleared.
            gameObject.SetActive(isActive);
            
            if (isActive)
            {
                tableView.AddDataList(viewModel.Shares, shareViewPrefab);
                ExternalAnalytics.LogSharesStoreOpened(viewModel.SelfieId);    
            }
            else
            {
                tableView.RemoveAllCells();
            }
        }
    }
}
