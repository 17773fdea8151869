/*
 * Fills a selfie's likes panel with localized labels and the bronze, silver and gold like details
 * from a view model. It also sets up a boosters controller with the view model's boosters and the
 * level id configured for the selfie. The like views are drawn once in InitWithSelfieId, and
 * nothing here redraws them later. Terminate only terminates the boosters controller.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Selfies;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class SelfieLikesPanelController : MonoBehaviour
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI selectBoostersLabel;
        public TextMeshProUGUI playBtnLabel;

        public SelfieLikeDetailsView bronzeLikeView;
        public SelfieLikeDetailsView silverLikeView;
        public SelfieLikeDetailsView goldLikeView;
        public BoostersController boostersController;

        private SelfieDetailsLikesViewModel viewModel;

        public void InitWithSelfieId(string selfieId)
        {
            title.text = LocalizationManager.GetTranslation("Selfie_Likes_Panel_Title");
            selectBoostersLabel.text = LocalizationManager.GetTranslation("Selfie_Likes_Panel_SelectBoosters_Label");
            playBtnLabel.text = LocalizationManager.GetTranslation("Selfie_Likes_Panel_Play_Button_Label");
            viewModel = new SelfieDetailsLikesViewModel(selfieId);
            UpdateViews();

            // The level id comes from ConfigService by selfie id, not from the view model.
            var levelId = ConfigService.GetLevelIdForSelfie(selfieId);
            boostersController.Init(viewModel.Boosters, levelId);
        }

        public void Terminate()
        {
            boostersController.Terminate();
        }

        private void UpdateViews()
        {
            bronzeLikeView.Show(viewModel.BronzeLike);
            silverLikeView.Show(viewModel.SilverLike);
            goldLikeView.Show(viewModel.GoldLike);
        }
    }
}
