// Stand-in for Google Mobile Ads / AdMob (GoogleMobileAds.Api): loads fail with "No fill" unless AdsStandIn.ReadyAndFinished is set.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class RewardBasedVideoAd
	{
		private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		private bool loaded;

		private RewardBasedVideoAd()
		{
		}

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdRewarded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// This stub answers at once within the call, unlike AdMob, which loads asynchronously and
		/// raises OnAdLoaded on success; here a successful load raises no event.
		/// </summary>
		public void LoadAd(AdRequest request, string adUnitId)
		{
			if (AdsStandIn.ReadyAndFinished)
			{
				loaded = true;
				return;
			}
			loaded = false;
			EventHandler<AdFailedToLoadEventArgs> failed = OnAdFailedToLoad;
			if (failed != null)
			{
				failed(this, new AdFailedToLoadEventArgs { Message = AdsStandIn.NoFill });
			}
		}

		/// <summary>A loaded video plays to the end: the reward, then the close.</summary>
		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			EventHandler<EventArgs> rewarded = OnAdRewarded;
			if (rewarded != null)
			{
				rewarded(this, EventArgs.Empty);
			}
			EventHandler<EventArgs> closed = OnAdClosed;
			if (closed != null)
			{
				closed(this, EventArgs.Empty);
			}
		}
	}
}
