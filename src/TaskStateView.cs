/*
 * Base display of a task's progress: an icon set once through Setup, and on each UpdateValues
 * either the number still needed or a checkmark once completed. Subclasses override UpdateValues
 * to change the text or its layout.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TaskStateView : MonoBehaviour 
{
    public Image iconImage;
    public TextMeshProUGUI countText;
    public Image checkmark;

    public RectTransform rectTransform;

    public RectTransform RectTransform
    {
        get
        {
            if (rectTransform == null)
            {
                // Cached on first use, falling back to this object's own transform cast to
                // RectTransform.
                rectTransform = transform as RectTransform;
            }

            return rectTransform;
        }
    }

    public void Setup(Sprite icon)
	{
		iconImage.sprite = icon;
	}

	public virtual void UpdateValues(int count, int targetCount, bool isCompleted)
	{
        checkmark.gameObject.SetActive(isCompleted);
        countText.gameObject.SetActive(!isCompleted);

        // Example: a target of 10 with a count of 3 shows 7. A count of 12 gives -2, clamped to 0.
        // A count of -2 gives 12, clamped to 10.
        int remainingCount = Mathf.Clamp(targetCount - count, 0, targetCount);
        countText.text = remainingCount.ToString();
	}
}
