/*
 * Loads one sprite from an asset bundle at a primary URL, falls back to an optional secondary URL,
 * and then retries the primary. Callers subscribe to onSpriteLoaded to get each sprite delivered
 * and to onChangeLoadingState to hear of changes to LoadingComplete. LoadingComplete becomes true
 * only when the primary load succeeds.
 */
using UnityEngine;
using System;
using RalmeNex.AssetBundles.Loader;

namespace RalmeNex.AssetBundles
{
	public class BundleSprite
	{
		/// <summary>
		/// After each primary failure with a secondary URL set, a secondary load runs, followed by
		/// another primary load while attempts are at most this value. So the primary is tried up
		/// to 11 times: the eleventh failure sets attempts to 11, and the check 11 &lt;= 10 ends
		/// the cycle.
		/// </summary>
		private const int LOAD_PRIMARY_ATTEMPTS_COUNT = 10;

        private string assetId;
		
		private string urlPrimary;
		private string urlSecondary;
		
		public bool loadingComplete = false;
		
		private int loadPrimaryAttempts = 0;
		
		public Action<bool> onChangeLoadingState;
		
		public Action<Sprite> onSpriteLoaded;
		
		private bool isLoading;
		
		private BundleSpriteLoader bundleSpriteLoader;
		
		public BundleSprite(string assetId, string urlPrimary, string urlSecondary = null)
		{
            this.assetId = assetId;
			this.urlPrimary = urlPrimary;
			this.urlSecondary = urlSecondary;
			
			bundleSpriteLoader = new BundleSpriteLoader();
		}
		
		public bool LoadingComplete
		{
			get
			{
				return loadingComplete;
			}
			
			private set
			{
				if(value != loadingComplete)
				{
					loadingComplete = value;
					if(onChangeLoadingState != null)
					{
						onChangeLoadingState(loadingComplete);
					}
				}
			}
		}
		
		public void LoadSprite()
		{
			// Stops overlapping loads while a primary or secondary request is still pending.
			if(isLoading) return;
			
			loadPrimaryAttempts = 0;
						
			LoadingComplete = false;
			// With no secondary URL, the primary load may download remotely. With one, the first
			// primary try uses only local or cached data, and remote loading is left to the
			// secondary.
			LoadPrimary(string.IsNullOrEmpty(urlSecondary));
		}

        public void Dispose()
        {
			bundleSpriteLoader.UnsubscribeForAllSpriteLoaded();
            bundleSpriteLoader = null;

            assetId = null;
            urlPrimary = null;
            urlSecondary = null;

            isLoading = false;
        }
		
		private void LoadPrimary(bool allowRemoteLoad)
		{
			isLoading = true;
			bundleSpriteLoader.SubscribeForSpriteLoaded(OnPrimarySpriteLoadedHandler);
			bundleSpriteLoader.LoadBundleSprite(assetId, urlPrimary, allowRemoteLoad);
		}
		
		private void LoadSecondary()
		{
			isLoading = true;
			bundleSpriteLoader.SubscribeForSpriteLoaded(OnSecondarySpriteLoadedHandler);
			bundleSpriteLoader.LoadBundleSprite(assetId, urlSecondary, true);
		}
		
		private void OnPrimarySpriteLoadedHandler(Sprite sprite)
		{
			isLoading = false;
			loadPrimaryAttempts++;
			
			bundleSpriteLoader.UnsubscribeForSpriteLoaded(OnPrimarySpriteLoadedHandler);
			if(sprite != null)
			{
				NotifySpriteLoaded(sprite);
				LoadingComplete = true;
			}
			else if(!string.IsNullOrEmpty(urlSecondary))
			{
				LoadSecondary();
			}
		}
		
		private void OnSecondarySpriteLoadedHandler(Sprite sprite)
		{
			isLoading = false;
			
			bundleSpriteLoader.UnsubscribeForSpriteLoaded(OnSecondarySpriteLoadedHandler);
			if(sprite != null)
			{
				NotifySpriteLoaded(sprite);
			}
			
			if(loadPrimaryAttempts <= LOAD_PRIMARY_ATTEMPTS_COUNT)
			{
				LoadPrimary(true);
			}
		}
		
		private void NotifySpriteLoaded(Sprite sprite)
		{
			if(onSpriteLoaded != null)
			{
				onSpriteLoaded(sprite);
			}
		}
	}
}
