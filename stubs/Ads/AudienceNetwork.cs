// Stand-in for Facebook Audience Network (AudienceNetwork): loads fail with "No fill" unless AdsStandIn.ReadyAndFinished is set.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	/// <summary>Load and dispose common to both ad kinds; callbacks run directly.</summary>
	public abstract class AdUnit : IDisposable
	{
		private bool loaded;
		private bool disposed;

		/// <summary>Callbacks run directly, so the handler object is not needed.</summary>
		public void Register(GameObject gameObject)
		{
		}

		protected void Load(Action didLoad, Action<string> didFail)
		{
			if (disposed)
			{
				return;
			}
			if (AdsStandIn.ReadyAndFinished)
			{
				loaded = true;
				Call(didLoad);
			}
			else if (didFail != null)
			{
				didFail(AdsStandIn.NoFill);
			}
		}

		/// <summary>False when nothing is loaded; a loaded ad is shown once.</summary>
		protected bool TakeLoaded()
		{
			if (disposed || !loaded)
			{
				return false;
			}
			loaded = false;
			return true;
		}

		public void Dispose()
		{
			disposed = true;
			loaded = false;
		}

		protected void Call(Action callback)
		{
			if (!disposed && callback != null)
			{
				callback();
			}
		}
	}

	public class InterstitialAd : AdUnit
	{
		public InterstitialAd(string placementId)
		{
		}

		public Action InterstitialAdDidLoad { get; set; }
		public Action<string> InterstitialAdDidFailWithError { get; set; }
		public Action InterstitialAdWillLogImpression { get; set; }

		public void LoadAd()
		{
			Load(InterstitialAdDidLoad, InterstitialAdDidFailWithError);
		}

		/// <summary>A loaded ad logs its impression.</summary>
		public bool Show()
		{
			if (!TakeLoaded())
			{
				return false;
			}
			Call(InterstitialAdWillLogImpression);
			return true;
		}
	}

	public class RewardedVideoAd : AdUnit
	{
		public RewardedVideoAd(string placementId)
		{
		}

		public Action RewardedVideoAdDidLoad { get; set; }
		public Action<string> RewardedVideoAdDidFailWithError { get; set; }
		public Action RewardedVideoAdComplete { get; set; }
		/// <summary>Fires only for server-validated rewards, which this stand-in has none of.</summary>
		public Action RewardedVideoAdDidSucceed { get; set; }
		public Action RewardedVideoAdDidClose { get; set; }

		public void LoadAd()
		{
			Load(RewardedVideoAdDidLoad, RewardedVideoAdDidFailWithError);
		}

		/// <summary>A loaded video plays to the end (Complete), then closes; a handler that disposes the ad stops the rest.</summary>
		public bool Show()
		{
			if (!TakeLoaded())
			{
				return false;
			}
			Call(RewardedVideoAdComplete);
			Call(RewardedVideoAdDidClose);
			return true;
		}
	}
}
