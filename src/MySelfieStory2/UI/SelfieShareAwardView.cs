/*
 * Shows an award for a share, using localized title and button text and network-specific art for
 * the close button and logo. Pressing the button runs the finish callback once and disables the
 * animator and button. The canvas group then fades out over hideTime, after which the logo and
 * text are cleared and the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Selfies;
using UnityEngine.UI;
using TMPro;
using RalmeNex.Localization;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieShareAwardView : MonoBehaviour 
	{
		public List<Sprite> networksBackgroundsSprites;
		public List<Sprite> networksLogosSprites;

		public TextMeshProUGUI title;
		public TextMeshProUGUI closeBtnLabel;
		public TextMeshProUGUI viewsGrowthRateLabel;

		public Image networkLogo;
		public CanvasGroup canvasGroup;
		public Animator animationController;
		public Button closeBtn;

		public float hideTime = 0.5f;

		private System.Action finishCallback;

		public void Show(SelfieShareViewModel share, System.Action finishCallback)
		{
			this.finishCallback = finishCallback;
			title.text = LocalizationManager.GetTranslation ("Selfie_Upgrade_Share_Award_Title");
			closeBtnLabel.text = LocalizationManager.GetTranslation ("Selfie_Upgrade_Share_Award_OK_Button_Label");

			// The network id cast to int indexes both sprite lists, so each list needs one entry
			// per network value, in enum order.
			int networkId = (int)share.NetworkId;

			closeBtn.image.sprite = networksBackgroundsSprites [networkId];
			networkLogo.sprite = networksLogosSprites [networkId];

			viewsGrowthRateLabel.text = share.ViewsGrowthRateText;

			animationController.enabled = true;
			closeBtn.enabled = true;
			gameObject.SetActive(true);
		}

		public void OnPublishButton()
		{
			Hide ();
		}

		private void Hide()
		{
			// The callback is cleared after it runs, so a second Hide cannot report the finish
			// twice.
			if (finishCallback != null) {
				finishCallback ();
				finishCallback = null;
			}
			
			animationController.enabled = false;
			// Disabling the Button component stops further clicks while the fade runs.
			closeBtn.enabled = false;

			StartCoroutine (HideProgress ());
		}

		IEnumerator HideProgress()
		{
			float timer = 0;

			while (true)
			{
				canvasGroup.alpha = Mathf.Lerp(1f, 0f, Mathf.Clamp01(timer / hideTime));

				// The strict comparison lets the fade draw a frame at alpha 0 before the content
				// is cleared and the object deactivated.
				if (timer > hideTime)
				{
					networkLogo.sprite = null;
					viewsGrowthRateLabel.text = string.Empty;
					gameObject.SetActive(false);
					yield break;
				}

				yield return null;
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
