using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Counter badge shown only while the count is above zero.
	/// </summary>
	public class NotificationBadgeView : MonoBehaviour
	{
		public TextMeshProUGUI countLabel;

		public void UpdateView(int count)
		{
			countLabel.text = count.ToString();
			gameObject.SetActive(count > 0);
		}
	}
}
