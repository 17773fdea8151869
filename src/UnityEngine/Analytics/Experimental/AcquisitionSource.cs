/*
 * Categories describing where an acquired item came from.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum AcquisitionSource
    {
        None,
        Store,
        Earned,
        Promotion,
        Gift,
        RewardedAd,
        TimedReward,
        SocialReward
    }
}
