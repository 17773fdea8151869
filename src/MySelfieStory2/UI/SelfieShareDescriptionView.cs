/*
 * Table cell for one share option. SetVisible binds a SelfieShareDescription passed in as data,
 * fills the network art and the views-growth text, and subscribes so the shared marker and button
 * follow the model's shared state. SetInvisible unsubscribes and drops the model, so the cell can
 * be reused for another row.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.UI;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Utils;
using TMPro;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieShareDescriptionView : TableScrollViewCell 
	{
		public List<Sprite> networksBackgroundsSprites;
		public List<Sprite> networksLogosSprites;

		public TextMeshProUGUI shareBtnLabel;
		public TextMeshProUGUI viewsGrowthLabel;

		public GameObject sharedLabelView;

		public Image logoImage;
		public Button shareButton;

		private SelfieShareDescription viewModel;

		public override void SetVisible (object data)
		{
			viewModel = data as SelfieShareDescription;

			// Data of any other type leaves viewModel null and does not activate the cell.
			if (viewModel == null)
			{
				return;
			}

			viewModel.onStateChanged += UpdateState;

			UpdateViews ();
			UpdateState (viewModel.IsShared);

			gameObject.SetActive (true);
		}

		public override void SetInvisible ()
		{
			if (viewModel != null)
			{
				viewModel.onStateChanged -= UpdateState;
			}

			viewModel = null;
			gameObject.SetActive (false);
		}

		public void OnShareButton()
		{
			if (viewModel != null)
			{
				// Terminate is called before sharing, and Activate runs in the share callback
				// whatever result it reports.
				AppTerminateService.Terminate ();
				viewModel.Share (delegate (bool state) {
					AppTerminateService.Activate ();
				});
			}
		}

		private void UpdateViews()
		{
			shareBtnLabel.text = Localization.LocalizationManager.GetTranslation ("Selfie_Upgrade_Share_Button_Label");
			viewsGrowthLabel.text = viewModel.ViewsGrowthRateText;

			int networkId = (int)viewModel.NetworkId;

			shareButton.image.sprite = networksBackgroundsSprites [networkId];
			logoImage.sprite = networksLogosSprites [networkId];
		}

		private void UpdateState(bool isShared)
		{
			sharedLabelView.SetActive (isShared);
			// Once shared, the marker is shown and the share button stops accepting presses.
			shareButton.interactable = !isShared;
		}
	}
}
