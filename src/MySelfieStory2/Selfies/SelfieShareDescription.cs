/*
 * Describes sharing one selfie to one social network: the configured views growth rate, whether it
 * is already shared, and a Share action. The constructor reads the initial state and subscribes to
 * share events at once, and Dispose unsubscribes. Share reposts through the network and records
 * the share in the data service on success; the handler sets IsShared when a held share for this
 * selfie and network is reported.
 */
using UnityEngine;
using RalmeNex.Social;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Shares;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieShareDescription {

		#region Properties
		public SocialNetworkType NetworkId { get ; private set; }
		public string SelfieId { get; private set; }

		public float ViewsGrowthRate { get; private set; }
		public string ViewsGrowthRateText {
			get {
				string sFormat = LocalizationManager.GetTranslation ("Selfie_Upgrade_Views_Growth_Format");
				// Example: a rate of 0.25 gives "+25%" after a colour tag, which is then placed
				// into the localized sentence.
				string vFormat = string.Format ("<color=#DD4398FF>+{0}%", Mathf.RoundToInt (ViewsGrowthRate * 100));
				return string.Format (sFormat, vFormat);
			}
		}

		public System.Action<bool> onStateChanged;

		private bool isShared;
		public bool IsShared { 
			get {
				return isShared;
			}
			private set {
				if (value != isShared) {
					isShared = value;
					if (onStateChanged != null) {
						onStateChanged.Invoke (isShared);
					}
				}
			}
		}
		#endregion

		#region Constructor
		public SelfieShareDescription (SocialNetworkType networkId, string selfieId) {
			NetworkId = networkId;
			SelfieId = selfieId;
			ViewsGrowthRate = ConfigService.GetViewsGrowthRateForSelfieShare (SelfieId, NetworkId);
			// Assigned to the field, so construction raises no onStateChanged.
			isShared = DataService.IsSelfieShared (selfieId, networkId);
			DataService.SubscribeForSelfieSharedOrUnholded (OnSharedHandler);
		}
		#endregion

		#region Main logic
		public void Share(System.Action<bool> finishCallback) {
			ISocialNetwork network = SocialNetworks.GetSocialNetworkByType (NetworkId);
			RalmeNex.MySelfieStory2.Shares.ConfigService.ShareObject shareData = RalmeNex.MySelfieStory2.Shares.ConfigService.GetShareForSelfie (SelfieId, NetworkId);
			// Without a share config nothing is posted and the callback gets false right away.
			if (shareData != null) {
				network.Repost (shareData.objectId, shareData.message, (SocialNetworkRequestState result) => {
					switch (result.state) {
					case SocialNetworkRequestState.RequestState.Complete:
						DataService.TryAddShare (SelfieId, NetworkId);
						break;
					case SocialNetworkRequestState.RequestState.Cancelled:
						break;
					case SocialNetworkRequestState.RequestState.Failed:
						break;
					}
					if (finishCallback != null) {
						// The callback gets true only for Complete; Cancelled and Failed both
						// report false and record nothing.
						finishCallback.Invoke (result.state == SocialNetworkRequestState.RequestState.Complete);
					}
				});
			} else if (finishCallback != null) {
				finishCallback.Invoke (false);
			}
		}
		#endregion
			
		#region Disposing
		public void Dispose() {
			DataService.UnsubscribeForSelfieSharedOrUnholded (OnSharedHandler);
			SelfieId = null;
		}
		#endregion

		#region Event handlers
		private void OnSharedHandler(SelfieData.SelfieShareData shareData, SelfieData selfieData) {
			// Only a held share for this selfie and network matches; IsShared is set true and
			// never back to false here.
			if (selfieData.id == SelfieId && shareData.holdded && shareData.networkId == (int)NetworkId) {
				IsShared = true;
			}
		}
		#endregion
	}
}
