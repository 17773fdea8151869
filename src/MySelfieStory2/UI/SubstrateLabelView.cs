/*
 * Sizes a label-backed view to its text. SetLabelText resizes this view to fit the visible label.
 * GetSize measures any string without touching the visible label, using a hidden copy of it made
 * on first use. Both pass through CalculateSizeWithLabel: the text's preferred size plus padding,
 * clamped to the width and height ranges.
 */
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class SubstrateLabelView : RectObject, ILayoutView
    {
        public TMPro.TextMeshProUGUI label;

        public Padding padding;
        public SizeRange widthRange;
        public SizeRange heightRange;

        /// <summary>
        /// Hidden copy of label used only to measure strings in GetSize. It is created on first
        /// need and destroyed in OnDestroy.
        /// </summary>
        private TMPro.TextMeshProUGUI labelTextWrapper;

        public virtual void SetLabelText(string txt)
        {
            if (label != null)
            {
                label.text = txt;
            }

            // Resizing runs even when label is null; CalculateSizeWithLabel then returns the
            // minimum width and height.
            RectTransform.sizeDelta = CalculateSizeWithLabel(label);
        }

        public Vector2 GetSize(object data)
        {
            string str = data as string;
            // Data that is not a string, and a view with no label, both get the minimum size.
            if (str == null || label == null)
            {
                return new Vector2(widthRange.min, heightRange.min);
            }

            if(labelTextWrapper == null)
            {
                // Instantiate is given no parent, so the copy is not part of this view's
                // hierarchy. Copying sizeDelta gives the copy the label's box, so its text wraps
                // against the same width.
                labelTextWrapper = Instantiate<TMPro.TextMeshProUGUI>(label);
                labelTextWrapper.gameObject.name = string.Format("SizeWrapper_{0}", this.name);
                labelTextWrapper.rectTransform.anchorMin = Vector2.one * 0.5f;
                labelTextWrapper.rectTransform.anchorMax = Vector2.one * 0.5f;
                labelTextWrapper.rectTransform.pivot = Vector2.one * 0.5f;
                labelTextWrapper.rectTransform.sizeDelta = label.rectTransform.sizeDelta;
                labelTextWrapper.gameObject.SetActive(false);
            }

            labelTextWrapper.text = str;            

            return CalculateSizeWithLabel(labelTextWrapper);
        }

        private void OnDestroy()
        {
            // The measuring copy sits at the scene root, so it goes with this view.
            if (labelTextWrapper != null)
            {
                Destroy(labelTextWrapper.gameObject);
            }
        }

        protected Vector2 CalculateSizeWithLabel(TMPro.TextMeshProUGUI labelView)
        {
            if (labelView == null)
            {
                return new Vector2(widthRange.min, heightRange.min);
            }

            //Vertical
            float textHeight = labelView.preferredHeight;
            float height = padding.top + padding.bottom + textHeight;
            height = heightRange.Clamp(height);

            //Horizontal
            float textWidth = labelView.preferredWidth;
            float width = padding.left + padding.right + textWidth;
            // Example: text 100 wide with left and right padding 8 gives 116. With widthRange min
            // 40 and max 0 (no upper bound), 116 stands.
            width = widthRange.Clamp(width);

            return new Vector2(width, height);
        }
    }
}
