/*
 * Turns a saved selfie share record into a profile activity. It keeps the selfie id and the
 * network, starts at the share's publish time, and takes its value from a views growth rate in
 * config that depends on both the selfie and the network.
 */
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Social;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class ShareActivity : InfinityFunc
    {
        public string SelfieId { get; private set; }
        public SocialNetworkType NetworkId { get; private set; }

        public ShareActivity(string selfieId, SelfieData.SelfieShareData shareData)
        {
            SelfieId = selfieId;
            // The stored integer network id is cast straight to the enum, with no range check.
            NetworkId = (SocialNetworkType)shareData.networkId;

            InitialTime = shareData.publishTime;
            Value = ConfigService.GetViewsGrowthRateForSelfieShare(SelfieId, NetworkId);
        }
    }

}
