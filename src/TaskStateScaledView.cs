/*
 * After the base update, squeezes the count text horizontally so its preferred width fits the room
 * measured from the text's pivot to the view's full width. Text that already fits keeps a scale of
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class TaskStateScaledView : TaskStateView
{
    public RectTransform textTransform;
    public RectTransform iconTransform;

    public RectTransform TextTransform
    {
        get
        {
            if (textTransform == null)
            {
                // Without an assigned transform, the count text's own RectTransform is used and
                // cached.
                textTransform = countText.rectTransform;
            }

            return textTransform;
        }
    }

    public RectTransform IconTransform
    {
        get
        {
            if (iconTransform == null)
            {
                iconTransform = iconImage.rectTransform;
            }

            return iconTransform;
        }
    }

    public override void UpdateValues(int count, int targetCount, bool isCompleted)
    {
        base.UpdateValues(count, targetCount, isCompleted);

        float wholeWidth = RectTransform.rect.width;
        float beginToText = wholeWidth - TextTransform.GetPivotLocalPosition(Vector2.zero).x;
        float textWidth = countText.preferredWidth;
        // Example: 40 units of room and a preferred width of 80 give an x scale of 0.5. With 100
        // units of room, the ratio is 1.25 and is clamped to 1.
        float progress = Mathf.Clamp01(beginToText / textWidth);

        TextTransform.localScale = new Vector3(progress, 1f, 1f);
    }
}
