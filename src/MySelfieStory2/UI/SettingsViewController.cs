/*
 * Shows the settings screen: localized labels, the version text, sound, music and reminder
 * toggles, and buttons that open the game's social pages or join communities. Social panel
 * controllers are initialized on every appearance and terminated on every disappearance. Each
 * toggle shows the inverse of its setting, and every handler plays the shared sound before acting.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Settings;
using RalmeNex.Social;
using RalmeNex.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SettingsViewController : UIViewController
	{
		public Toggle soundToggle;
		public Toggle musicToggle;
		public Toggle notificationsToggle;
		public List<SocialNetworkPanelController> socialPanelsCtrls;
		public GameObject linkedAccountsSection;

		public JoinToCommunityViewController joinToCommunityCtrl;

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI musicLabel;
		public TextMeshProUGUI soundLabel;
		public TextMeshProUGUI reminderLabel;
		public TextMeshProUGUI linkedAccountsLabel;
		public TextMeshProUGUI followUsLabel;
		public TextMeshProUGUI vkGamesLabel;
		public TextMeshProUGUI copyrightLabel;
		public TextMeshProUGUI privacyLabel;
		public TextMeshProUGUI versionText;

		public LocalNotificationsViewController localNotificationsController;

		public override void ViewWillAppear ()
		{
			titleLabel.text = LocalizationManager.GetTranslation ("Settings_Title_Label");
			musicLabel.text = LocalizationManager.GetTranslation ("Music_Label");
			soundLabel.text = LocalizationManager.GetTranslation ("Sound_Label");
			reminderLabel.text = LocalizationManager.GetTranslation ("Reminder_Label");
			linkedAccountsLabel.text = LocalizationManager.GetTranslation ("Linked_Accounts_Label");
			followUsLabel.text = LocalizationManager.GetTranslation ("Follow_Us_Label");
			vkGamesLabel.text = LocalizationManager.GetTranslation ("VK_Games_Community_Label");
			copyrightLabel.text = LocalizationManager.GetTranslation ("Copyright_Label");
			privacyLabel.text = LocalizationManager.GetTranslation ("Privacy_Policy_Label");

			versionText.text = GameVersion.FullText;

			foreach (SocialNetworkPanelController panel in socialPanelsCtrls) {
				panel.Init ();
			}
			UpdateToggles ();
			base.ViewWillAppear ();
		}

		public override void ViewWillDisappear ()
		{
			// Terminated here to match the Init in ViewWillAppear, so each showing pairs one Init
			// with one Terminate.
			foreach (SocialNetworkPanelController panel in socialPanelsCtrls) {
				panel.Terminate ();
			}
			base.ViewWillDisappear ();
		}

		private void UpdateToggles ()
		{
			// A toggle that is on means its setting is off, so IsSoundOn being false shows
			// soundToggle as on.
			soundToggle.isOn = !DataService.IsSoundOn;
			musicToggle.isOn = !DataService.IsMusicOn;
			notificationsToggle.isOn = !DataService.IsNotificationsOn;
		}

		public void OnSoundToggle ()
		{
			// Writes back the same inversion, so turning the toggle on stores sound as off.
			DataService.IsSoundOn = !soundToggle.isOn;
			audioSource.PlayOneShot(disappearSFX);
		}

		public void OnMusicToggle ()
		{
			DataService.IsMusicOn = !musicToggle.isOn;
			audioSource.PlayOneShot(disappearSFX);
		}

		public void OnNotificationsToggle ()
		{
			audioSource.PlayOneShot(disappearSFX);
			// The setting is written first, and the toggle is then set again from the stored value
			// when the notifications controller calls back.
			DataService.IsNotificationsOn = !notificationsToggle.isOn;
			localNotificationsController.Init (()=> {
				notificationsToggle.isOn = !DataService.IsNotificationsOn;
			});
		}

		public void OnFacebookBtn ()
		{
			audioSource.PlayOneShot(disappearSFX);
			// Opens the page with the platform's URL handler; the Twitter and Instagram buttons
			// below do the same.
			Application.OpenURL ("https://www.facebook.com/examplephotogame");
		}

		public void OnTwitterBtn ()
		{
			audioSource.PlayOneShot(disappearSFX);
			Application.OpenURL ("https://twitter.com/example_photo_game");
		}

		public void OnInstagramBtn ()
		{
			audioSource.PlayOneShot(disappearSFX);
			Application.OpenURL ("http://instagram.com/examplephotogame/");
		}

		public void OnVkontakteBtn ()
		{
			audioSource.PlayOneShot(disappearSFX);
			// Only a completed join request shows the join screen and refreshes every social
			// panel's state; other request states do nothing.
			SocialNetworks.GetSocialNetworkByType (SocialNetworkType.VKontakte).JoinCommunity ("YOUR_VK_COMMUNITY_ID", state => {
				if (state.state == SocialNetworkRequestState.RequestState.Complete) {
					joinToCommunityCtrl.Init ("https://vk.com/examplephotogame");
					foreach (SocialNetworkPanelController panel in socialPanelsCtrls) {
						panel.UpdateState();
					}
				}
			});
		}

		public void OnVKGamesBtn ()
		{
			audioSource.PlayOneShot(disappearSFX);
			// Uses the same join flow for a second community, but the social panels are not
			// refreshed.
			SocialNetworks.GetSocialNetworkByType (SocialNetworkType.VKontakte).JoinCommunity ("78616012", state => {
				if (state.state == SocialNetworkRequestState.RequestState.Complete) {
					joinToCommunityCtrl.Init("https://vk.com/vkgames");
				}
			});
		}

		public void OnPrivacyBtn ()
		{
			audioSource.PlayOneShot(disappearSFX);
			Application.OpenURL ("http://games.publisher.example/privacy/");
		}
	}
}
