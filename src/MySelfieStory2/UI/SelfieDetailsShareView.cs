using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// One network row on the selfie details: its logo, the views growth a share gives, and whether
	/// the selfie is shared there.
	/// </summary>
	public class SelfieDetailsShareView : RectObject
	{
		public List<Sprite> networksLogosSprites;
		public Image logoImage;
		public TextMeshProUGUI viewsGrowthLabel;
		public GameObject sharedView;

		public SelfieShareViewModel ViewModel { get; private set; }

		public void Show(SelfieShareViewModel viewModel)
		{
			ViewModel = viewModel;

			// The network id indexes the logos, which follow the network enum order.
			logoImage.sprite = networksLogosSprites[(int)ViewModel.NetworkId];

			viewsGrowthLabel.text = ViewModel.ViewsGrowthRateText;
			SetShared(ViewModel.IsShared);
			gameObject.SetActive(true);
		}

		public void SetShared(bool shared)
		{
			sharedView.SetActive(shared);
		}
	}
}
