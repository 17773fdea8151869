using System;
using System.Collections.Generic;

namespace RalmeNex.AdsMediation
{
    /// <summary>
    /// Maps the game's ad placements to one network's ad units. The default entry serves every
    /// placement that has no entry of its own.
    /// </summary>
    [Serializable]
    public class AdsProviderConfig
    {
        [Serializable]
        public class AdsProviderPlacementConfig
        {
            public string placementId;
            /// <summary>
            /// The network's own id of the ad unit.
            /// </summary>
            public string providerId;
            public bool isDefault;
        }

        public List<AdsProviderPlacementConfig> interstitialPlacements = new List<AdsProviderPlacementConfig>();
        public List<AdsProviderPlacementConfig> rewardedVideoPlacements = new List<AdsProviderPlacementConfig>();
    }
}
