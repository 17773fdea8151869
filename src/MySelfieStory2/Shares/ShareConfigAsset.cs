/*
 * Serializable share settings: an asset holds per-selfie entries, each listing per-network message
 * localization terms and an object id.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex;
using RalmeNex.Social;

namespace RalmeNex.MySelfieStory2.Shares {
	[System.Serializable]
	public class ShareConfig {
		public SocialNetworkType networkId;
		public List<string> messageLocalisationTerms;
		public string objectId;
	}

	[System.Serializable]
	public class ShareSelfieConfig {
		public string selfieId;
		public List<ShareConfig> networks;
	}
}

namespace RalmeNex.MySelfieStory2.Shares {
	public class SharesConfigAsset : ScriptableObject {
		public List<ShareSelfieConfig> selfieShares;
	}
}
