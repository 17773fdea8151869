/*
 * Manages one SelfieShareViewModel per network for a selfie and reports held shares. Refresh
 * rebuilds the children only when the id changes. After SubscribeForUpdates, a held share for this
 * selfie raises onShared with its network; UnholdShares passes the current SelfieId to the data
 * service.
 */
using System.Collections.Generic;
using RalmeNex.Social;
using RalmeNex.MySelfieStory2.Shares;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieSharesViewModel {

		#region Events
		public System.Action<SocialNetworkType> onShared;
		#endregion


		#region Properties
		public string SelfieId { get ; private set; }

		public List<SelfieShareViewModel> Shares { get ; private set; }
		#endregion

		#region Constructor
		public SelfieSharesViewModel(string selfieId) {
			this.Shares = new List<SelfieShareViewModel> ();
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			// Repeating the same id keeps the existing children; the constructor's first call goes
			// through for any non-null id because SelfieId starts null.
			if (SelfieId == selfieId) {
				return;
			}
			this.SelfieId = selfieId;

			List<SocialNetworkType> networkIds = ConfigService.GetAvailableNetworksForSelfieShare (selfieId);
			// The old children are disposed, so they drop their data service subscriptions.
			foreach (SelfieShareViewModel share in this.Shares) {
				share.Dispose ();
			}
			this.Shares.Clear ();

			foreach (SocialNetworkType networkId in networkIds) {
				this.Shares.Add (new SelfieShareViewModel (networkId, this.SelfieId));
			}
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			DataService.SubscribeForSelfieSharedOrUnholded (OnSharedHandler);
		}
		#endregion

		#region Disposing
		public void Dispose() {
			DataService.UnsubscribeForSelfieSharedOrUnholded(OnSharedHandler);
			foreach (SelfieShareViewModel share in this.Shares) {
				share.Dispose ();
			}
			this.Shares.Clear ();
			this.SelfieId = null;
		}
		#endregion

		public void UnholdShares() {
			DataService.UnholdShares (SelfieId);
		}

		#region Event handlers
		private void OnSharedHandler(SelfieData.SelfieShareData share, SelfieData selfie) {
			if (selfie.id == SelfieId && share.holdded == true) {
				if (onShared != null) {
					// The stored network id is cast back to SocialNetworkType.
					onShared.Invoke ((SocialNetworkType)share.networkId);
				}
			}
		}
		#endregion
	}
}
