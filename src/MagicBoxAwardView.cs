using RalmeNex.MySelfieStory2.MagicBox;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        /// <summary>
        /// The award waiting in a magic box: its icon, title and amount.
        /// </summary>
        public class MagicBoxAwardView : MonoBehaviour
        {
            public BundleSpriteView iconView;
            public TextMeshProUGUI titleLabel;
            public TextMeshProUGUI descriptionLabel;

            /// <summary>
            /// A null award clears the view.
            /// </summary>
            public void SetAward(MagicBoxAward award)
            {
                if (award == null)
                {
                    iconView.Hide();
                    titleLabel.text = string.Empty;
                    descriptionLabel.text = string.Empty;
                    return;
                }

                iconView.Show(award.Icon);
                titleLabel.text = award.AwardTitle;
                descriptionLabel.text = award.AwardDescription;
            }
        }
    }
}
