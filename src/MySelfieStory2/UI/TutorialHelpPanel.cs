/*
 * Rect-based panel whose only behavior is replacing the text of its description label.
 */
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TutorialHelpPanel : RectObject
    {
        public TextMeshProUGUI descriptionLabel;

        public void SetText(string descr)
        {
            descriptionLabel.text = descr;
        }
    }
}
