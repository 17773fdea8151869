/*
 * Shows or clears one booster slot with an icon and a count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterItemView : MonoBehaviour
{
	public GameObject mainView;
	public Image iconImage;
	public Text countText;

	public void ShowBooster(Sprite icon, int count)
	{
		mainView.SetActive(true);
		iconImage.sprite = icon;
		// The count comes before the suffix, so 3 is shown as "3x".
		countText.text = string.Format("{0}{1}", count, "x");
	}

	public void ResetAndHide()
	{
		mainView.SetActive(false);
		iconImage.sprite = null;
		countText.text = string.Empty;
	}
}
