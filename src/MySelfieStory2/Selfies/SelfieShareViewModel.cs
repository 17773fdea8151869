/*
 * Share button state for one selfie on one network: the configured views growth rate and whether a
 * share was made. The constructor refreshes and subscribes at once, and Refresh can retarget the
 * same object to another selfie or network without touching the subscription. IsShared raises
 * onStateUpdated with the whole model when it changes.
 */
using UnityEngine;
using RalmeNex.Social;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Shares;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieShareViewModel {

		#region Properties
		public string SelfieId { get ; private set; }

		public SocialNetworkType NetworkId { get ; private set; }

		public float ViewsGrowthRate { get ; private set; }

		#region TEXT Properties
		public string ViewsGrowthRateText {
			get {
				string sFormat = LocalizationManager.GetTranslation ("Selfie_Upgrade_Views_Growth_Format");
				string vFormat = string.Format ("<color=#DD4398FF>+{0}%", Mathf.RoundToInt (ViewsGrowthRate * 100));
				return string.Format (sFormat, vFormat);
			}
		}
		#endregion

		#region BUTTON Properties
		public System.Action<SelfieShareViewModel> onStateUpdated;
		private bool isShared;
		public bool IsShared {
			get {
				return isShared;
			}
			set {
				if (isShared != value) {
					isShared = value;
					if (onStateUpdated != null) {
						onStateUpdated.Invoke (this);
					}
				}
			}
		}
		#endregion

		#endregion

		#region Constructor
		public SelfieShareViewModel(SocialNetworkType networkId, string selfieId) {
			Refresh (networkId, selfieId);
			DataService.SubscribeForSelfieSharedOrUnholded (OnSharedHandler);
		}
		#endregion

		#region Main methods
		public void Refresh(SocialNetworkType networkId, string selfieId) {
			this.SelfieId = selfieId;
			this.NetworkId = networkId;

			ViewsGrowthRate = ConfigService.GetViewsGrowthRateForSelfieShare (SelfieId, NetworkId);
			// Set through the field, so Refresh raises no onStateUpdated even if the state
			// differs.
			isShared = DataService.IsSelfieShared (SelfieId, NetworkId);
		}
		#endregion

		#region Disposing
		public void Dispose() {
			DataService.UnsubscribeForSelfieSharedOrUnholded(OnSharedHandler);
			SelfieId = null;
		}
		#endregion

		#region Event handlers
		private void OnSharedHandler(SelfieData.SelfieShareData share, SelfieData selfie) {
			// Matches unheld shares for this selfie and network; only Refresh or the public setter
			// set IsShared back to false.
			if (selfie.id == SelfieId && share.holdded == false && share.networkId == (int)NetworkId) {
				IsShared = true;
			}
		}
		#endregion
	}
}
