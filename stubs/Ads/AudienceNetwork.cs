// Stand-in for Facebook Audience Network (AudienceNetwork): loads fail with "No fill" unless AdsStandIn.ReadyAndFinished is set.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd : IDisposable
	{
		private bool loaded;
		private bool disposed;

		public InterstitialAd(string placementId)
		{
		}

		public Action InterstitialAdDidLoad { get; set; }
		public Action<string> InterstitialAdDidFailWithError { get; set; }
		public Action InterstitialAdWillLogImpression { get; set; }

		/// <summary>Callbacks run directly, so the handler object is not needed.</summary>
		public void Register(GameObject gameObject)
		{
		}

		public void LoadAd()
		{
			if (disposed)
			{
				return;
			}
			if (AdsStandIn.ReadyAndFinished)
			{
				loaded = true;
				Call(InterstitialAdDidLoad);
			}
			else if (InterstitialAdDidFailWithError != null)
			{
				InterstitialAdDidFailWithError(AdsStandIn.NoFill);
			}
		}

		/// <summary>False when nothing is loaded; a loaded ad is shown once and logs its impression.</summary>
		public bool Show()
		{
			if (disposed || !loaded)
			{
				return false;
			}
			loaded = false;
			Call(InterstitialAdWillLogImpression);
			return true;
		}

		public void Dispose()
		{
			disposed = true;
			loaded = false;
		}

		private void Call(Action callback)
		{
			if (!disposed && callback != null)
			{
				callback();
			}
		}
	}

	public class RewardedVideoAd : IDisposable
	{
		private bool loaded;
		private bool disposed;

		public RewardedVideoAd(string placementId)
		{
		}

		public Action RewardedVideoAdDidLoad { get; set; }
		public Action<string> RewardedVideoAdDidFailWithError { get; set; }
		public Action RewardedVideoAdComplete { get; set; }
		/// <summary>Fires only for server-validated rewards, which this stand-in has none of.</summary>
		public Action RewardedVideoAdDidSucceed { get; set; }
		public Action RewardedVideoAdDidClose { get; set; }

		/// <summary>Callbacks run directly, so the handler object is not needed.</summary>
		public void Register(GameObject gameObject)
		{
		}

		public void LoadAd()
		{
			if (disposed)
			{
				return;
			}
			if (AdsStandIn.ReadyAndFinished)
			{
				loaded = true;
				Call(RewardedVideoAdDidLoad);
			}
			else if (RewardedVideoAdDidFailWithError != null)
			{
				RewardedVideoAdDidFailWithError(AdsStandIn.NoFill);
			}
		}

		/// <summary>A loaded video plays to the end (Complete), then closes; a handler that disposes the ad stops the rest.</summary>
		public bool Show()
		{
			if (disposed || !loaded)
			{
				return false;
			}
			loaded = false;
			Call(RewardedVideoAdComplete);
			Call(RewardedVideoAdDidClose);
			return true;
		}

		public void Dispose()
		{
			disposed = true;
			loaded = false;
		}

		private void Call(Action callback)
		{
			if (!disposed && callback != null)
			{
				callback();
			}
		}
	}
}
