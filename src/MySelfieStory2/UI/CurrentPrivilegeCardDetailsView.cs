/*
 * Adds a title and an "other cards" text on top of the details view for a privilege card.
 */
using RalmeNex.MySelfieStory2.Privilege;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	public class CurrentPrivilegeCardDetailsView : PrivilegeCardDetailsView
	{
		public TMPro.TextMeshProUGUI titleLabel;
		public TMPro.TextMeshProUGUI otherCardsLabel;

		public override void SetVisible(object data)
		{
			// The base handles data first, and the two extra labels are then read from ViewModel.
			base.SetVisible(data);
			titleLabel.text = ViewModel.Title;
			otherCardsLabel.text = ViewModel.OtherCardsText;
		}
	}
}
