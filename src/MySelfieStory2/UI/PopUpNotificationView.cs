using RalmeNex.MySelfieStory2.NotificationCenter;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Content of one pop-up notification: its title and icon.
	/// </summary>
	public class PopUpNotificationView : MonoBehaviour
	{
		public TextMeshProUGUI titleLabel;
		public BundleSpriteView iconView;

		/// <summary>
		/// A notification without an icon shows the icon view's default sprite.
		/// </summary>
		public void Show(PopUpNotificationViewModel viewModel)
		{
			titleLabel.text = viewModel.Title;
			iconView.Show(viewModel.Icon);
		}
	}
}
