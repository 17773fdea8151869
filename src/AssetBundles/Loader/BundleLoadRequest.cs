/*
 * Describes one bundle fetch for BundleLoader: a normalized URL, whether the bundle may be
 * downloaded, and subscribers who are notified once with the result.
 */
using System;

namespace RalmeNex.AssetBundles.Loader
{
	public class BundleLoadRequest
	{
		public BundleLoadRequest(string url, bool allowRemoteLoad)
		{
			Url = url.Contains("://") ? url : "file://" + url;
			IsLocal = Url.Contains("file://");

			AllowRemoteLoad = allowRemoteLoad;
		}
		
		public static BundleLoadRequest FromCache(string url)
		{
			return new BundleLoadRequest(url, false);
		}
		
		public static BundleLoadRequest FromCacheOrDownload(string url)
		{
			return new BundleLoadRequest(url, true);
		}

		public uint Version
		{
			get
			{
				return 0;
			}
		}
		
		public bool AllowRemoteLoad { get; private set; }
		
		public string Url { get; private set; }
		
		public bool IsLocal
		{
			get; private set;
		}
		
		private Action<BundleLoadRequest, UnityEngine.AssetBundle> onBundleLoaded;
		
		public void SubscribeOnBundleLoaded(Action<BundleLoadRequest, UnityEngine.AssetBundle> action)
		{
			onBundleLoaded += action;
		}
	
		public void UnsubscribeOnBundleLoaded(Action<BundleLoadRequest, UnityEngine.AssetBundle> action)
		{
			onBundleLoaded -= action;
		}
		
		internal void NotifyBundleLoaded(UnityEngine.AssetBundle assetBundle)
		{
			if(onBundleLoaded != null)
			{
				// Subscribers are cleared after the first notification, so any later notification
				// delivers nothing.
				onBundleLoaded(this, assetBundle);
				onBundleLoaded = null;
			}
		}
	}
}
