/*
 * Table cell showing one tutorial ball entry. SetVisible takes the row data as an object and
 * ignores anything that is not a TutorialBallViewModel. Otherwise it fills in the icon, title and
 * description and activates the cell. SetInvisible hides the icon, drops the model and deactivates
 * the cell.
 */
using UnityEngine;
using TMPro;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Boosters;
using RalmeNex.Localization;
using RalmeNex.UI;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TutorialBallView : TableScrollViewCell
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public BundleSpriteView iconView;

        private Tutorial.UITutorial.TutorialBallViewModel viewModel;
        
        public override void SetVisible(object data)
        {
            viewModel = data as Tutorial.UITutorial.TutorialBallViewModel;
            // A null or mismatched item returns early, leaving the cell's labels and active state
            // as they were.
            if (viewModel == null)
            {
                return;
            }
            UpdateViews();
            gameObject.SetActive(true);
        }

        public override void SetInvisible()
        {
            iconView.Hide();
            viewModel = null;
            gameObject.SetActive(false);
        }

        private void UpdateViews()
        {
            iconView.Show(viewModel.Icon);
            titleLabel.text = viewModel.Title;
            descriptionLabel.text = viewModel.Description;
        }
    }
}
