/*
 * Shows progress as "count/target" instead of the remaining count, for example "3/10", and
 * switches to the checkmark once completed.
 */
using UnityEngine;

public class TaskStatePauseView : TaskStateView
{
    public override void UpdateValues(int count, int targetCount, bool isCompleted)
    {
        checkmark.gameObject.SetActive(isCompleted);
        countText.gameObject.SetActive(!isCompleted);

        countText.text = string.Format("{0}/{1}", count, targetCount);
    }
}
