/*
 * Builds one SelfieShareDescription per network the config allows for a selfie. Each description
 * subscribes to share events when created, so Dispose disposes every one before clearing the list
 * to drop those subscriptions.
 */
using System.Collections.Generic;
using RalmeNex.Social;
using RalmeNex.MySelfieStory2.Shares;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieShareDescriptionsViewModel {
		#region Properties
		public string SelfieId { get ; private set; }

		public List<SelfieShareDescription> Shares { get ; private set; }
		#endregion

		#region Constructor
		private SelfieShareDescriptionsViewModel() {
		}

		public SelfieShareDescriptionsViewModel(string selfieId) {
			this.SelfieId = selfieId;

			List<SocialNetworkType> networks = ConfigService.GetAvailableNetworksForSelfieShare (SelfieId);
			Shares = new List<SelfieShareDescription> ();
			foreach (SocialNetworkType networkType in networks) {
				SelfieShareDescription desc = new SelfieShareDescription (networkType, SelfieId);
				Shares.Add (desc);
			}
		}
		#endregion

		#region Disposing
		public void Dispose() {
			foreach (SelfieShareDescription desc in Shares) {
				desc.Dispose ();
			}
			this.Shares.Clear ();
		}
		#endregion
	}
}
