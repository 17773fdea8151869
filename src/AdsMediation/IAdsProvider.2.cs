using System;

namespace RalmeNex.AdsMediation
{
	/// <summary>
	/// Specific ads provider.
	/// Should be used to enschapsulate Chartboost, Applingvin or any other ads providers
	/// API
	/// </summary>
	public interface IAdsProvider
	{
		/// <summary>
		/// Is there interstitials available for display
		/// </summary>
		bool GetInterstitialState(string placementId);

		/// <summary>
		/// Is there rewarded video available
		/// </summary>
		bool GetRewardedVideoAvailableState(string placementId);

		/// <summary>
		/// Request ads providers from the network. This will allow to use this cache later
		/// </summary>
		void CacheInterstitial(string placementId);

		/// <summary>
		/// Request ads providers from the network. This will allow to use this cache later
		/// </summary>
		void CacheRewardedVideo(string placementId);

		/// <summary>
		/// Show interstitial from this provider. Callback tells us, if at least one Impression was shown before it has been closed.
		/// </summary>
		void ShowInterstitial(string placementId, Action<AdsShowResult> callback);

		/// <summary>
		/// Shows Rewarded video from this provider. Callback parameter indicates fulfilment of the provider requirements to fulfil the award.
		/// </summary>
		void ShowRewardedVideo(string placementId, Action<AdsShowResult> callback);
	}
}
