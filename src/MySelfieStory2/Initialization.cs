/*
 * Bootstraps the app in its first scene and persists across scene loads so it can handle app
 * lifecycle events. Start initializes in-app purchases and wires purchase start and finish to the
 * terminate service. It then logs the app open, registers auth delegates, silently logs in to
 * VKontakte and Facebook, and starts a remote config fetch. Finally it waits for the splash screen
 * and loads the next scene one second later. On focus loss or quit it suspends the real-time clock
 * and, if notifications are on, reschedules reminders as local notifications; regaining focus
 * clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

using RalmeNex.LocalNotifications;
using RalmeNex.RealTime;
using RalmeNex.Shop.IAP;
using RalmeNex.Shop;
using RalmeNex.Utils;
using RalmeNex.Social;
using RalmeNex.MySelfieStory2.Reminders;
using RalmeNex.MySelfieStory2.Achievements;
using RalmeNex.MySelfieStory2.Analytics;
using System.Linq;
using RalmeNex.MySelfieStory2.Settings;
using RalmeNex.RemoteConfig;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.FirebaseCloud;
using UnityEngine.SocialPlatforms.Impl;

namespace RalmeNex.MySelfieStory2
{
	public class Initialization : MonoBehaviour, IAuthDelegate
	{
		public string nextSceneName = "MainMenu";

		void Awake ()
		{
			// Kept alive so that the focus, pause and quit handlers keep running after
			// LoadMainMenu replaces this scene.
			DontDestroyOnLoad (gameObject);
		}

		void Start ()
		{
			IAPService.Instance.Init (Shop.ConfigService.GetIAPShopItems ());
			IAPService.Instance.SubscribeForPurchaseStarted (AppTerminateService.Terminate);
			IAPService.Instance.SubscribeForPurchaseFinished (AppTerminateService.Activate);
			Application.targetFrameRate = 60;

			ExternalAnalytics.LogAppOpen(GameVersion.Revision);

			ISocialNetwork vkontakte = SocialNetworks.GetSocialNetworkByType (SocialNetworkType.VKontakte);
			ISocialNetwork facebook = SocialNetworks.GetSocialNetworkByType (SocialNetworkType.Facebook);
			// Facebook logins are also reported to Firebase auth, and both networks report signups
			// to analytics.
			facebook.RegisterAuthDelegate (RalmeNex.FirebaseCloud.FirebaseAuth.Instance);
			facebook.RegisterAuthDelegate (new SocialAuthAnalytics (SocialNetworkType.Facebook));
			vkontakte.RegisterAuthDelegate (new SocialAuthAnalytics (SocialNetworkType.VKontakte));
			vkontakte.SilentLogin (null);
			facebook.SilentLogin (null);
			RemoteConfigService.FetchAsync ();
			StartCoroutine (WaitForEndSplash ());
		}

		void OnApplicationFocus (bool focusStatus)
		{
			if (focusStatus) {
				LocalNotificationManager.ClearAllNotifications ();
			} else {
				RealDateTime.Suspend ();
				if (Settings.DataService.IsNotificationsOn) {
					// Existing notifications are cleared before the full reminder set is scheduled
					// again.
					LocalNotificationManager.ClearAllNotifications ();
					List<Reminder> reminderTimes = ReminderScenario.GetReminders ();
					// Sorted by delay so that ids 1, 2, 3 follow firing order; for example, delays
					// 3600 and 600 get ids 2 and 1.
					reminderTimes = reminderTimes.OrderBy (r => r.delayTime).ToList ();
					for (int index = 0; index < reminderTimes.Count; index++) {
						Reminder reminder = reminderTimes [index];
						LocalNotificationManager.ScheduleNotification (reminder.text, reminder.delayTime, index + 1);
					}
				}
			}
		}

		void OnApplicationQuit ()
		{
			RealDateTime.Suspend ();
			if (Settings.DataService.IsNotificationsOn) {
				LocalNotificationManager.ClearAllNotifications ();
				List<Reminder> reminderTimes = ReminderScenario.GetReminders ();
				reminderTimes = reminderTimes.OrderBy (r => r.delayTime).ToList ();
				for (int index = 0; index < reminderTimes.Count; index++) {
					Reminder reminder = reminderTimes [index];
					LocalNotificationManager.ScheduleNotification (reminder.text, reminder.delayTime, index + 1);
				}
			}
		}

		void OnApplicationPause(bool pauseStatus) {
			if (pauseStatus) {
				RealDateTime.Suspend();
			}
		}

		IEnumerator WaitForEndSplash ()
		{
			// Polls once per frame until the splash screen has finished.
			while (true) {
				yield return null;
				if (SplashScreen.isFinished) {
					// Invoke calls LoadMainMenu by its name as a string, so renaming that method
					// stops the scene load.
					Invoke ("LoadMainMenu", 1);
					yield break;
				}
			}
		}

		void LoadMainMenu ()
		{
			SceneManager.LoadScene (nextSceneName);
		}
		#region IAuthDelegate implementation

		public void OnLoggedIn (ISocialNetwork network)
		{
		}

		public void OnLogout (ISocialNetwork network)
		{
		}

		/// <summary>
		/// Logs a signup for its network on each login callback and ignores logouts.
		/// </summary>
		class SocialAuthAnalytics : IAuthDelegate {
			SocialNetworkType networkType;

			#region Constructors

			public SocialAuthAnalytics (SocialNetworkType networkType)
			{
				this.networkType = networkType;
			}

			#endregion

			#region IAuthDelegate implementation

			public void OnLoggedIn (ISocialNetwork network)
			{
				ExternalAnalytics.LogUserSignup (networkType);
			}

			public void OnLogout (ISocialNetwork network)
			{	
			}

			#endregion
		}
		#endregion
	}
}
