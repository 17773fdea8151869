/*
 * Describes a help bonus and leads to the matching selfie panel. Init stores the view model and
 * pushes the screen only when the model is non-null. Appearing fills the description, button label
 * and image; disappearing hides the image and disposes the view model. The next button maps the
 * model's content type to a panel state and opens the selfie details screen with that state.
 */
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.FlyBonuses;
using RalmeNex.UI;
using RalmeNex.Localization;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class HelpFlyBonusDescriptionViewController : UIViewController
    {
        public TextMeshProUGUI description;
        public TextMeshProUGUI nextBtnLabel;
        public BundleSpriteView photoView;
        public SelfieDetailsViewController photoDetailsViewController;

        /// <summary>
        /// May be null. Every member checks it before use, and a null model also keeps Init from
        /// pushing the screen.
        /// </summary>
        private HelpFlyBonusViewModel viewModel;

        public void Init(HelpFlyBonusViewModel viewModel)
        {
            this.viewModel = viewModel;
            if(viewModel != null)
            {
                NavigationController.Push(this);
            }
        }

        public override void ViewWillAppear()
        {
            if(viewModel != null)
            {
                description.text = viewModel.Description;
                nextBtnLabel.text = LocalizationManager.GetTranslation("FlyBonus_NextButtonLabel");
                photoView.Show(viewModel.Image);
            }
            base.ViewWillAppear();
        }

        public override void ViewDidDisappear()
        {
            base.ViewDidDisappear();
            photoView.Hide();

            if(viewModel != null)
            {
                // The field still holds the disposed model afterwards; a new Init replaces it.
                viewModel.Dispose();
            }
        }

        public void OnNextBtn()
        {
            if(viewModel != null)
            {
                // Any content type other than the three below keeps the No state.
                SelfieDetailsViewController.SelfiePanelState state = SelfieDetailsViewController.SelfiePanelState.No;
                switch(viewModel.ContentType)
                {
                    case HelpFlyBonusViewModel.HelpContentType.Hashtags:
                        state = SelfieDetailsViewController.SelfiePanelState.Hashtags;
                        break;
                    case HelpFlyBonusViewModel.HelpContentType.Comments:
                        state = SelfieDetailsViewController.SelfiePanelState.Comments;
                        break;
                    case HelpFlyBonusViewModel.HelpContentType.Likes:
                        state = SelfieDetailsViewController.SelfiePanelState.Likes;
                        break;
                }
                photoDetailsViewController.InitWithSelfie(viewModel.SelfieId, state);
            }
        }
    }
}
