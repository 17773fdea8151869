/*
 * Loads a sprite asset from a bundle fetched through the BundleLoader singleton, then passes the
 * sprite, or null on failure, to the handlers subscribed to onSpriteLoaded. The subscriber list is
 * read only when results arrive, so a handler removed before then receives nothing.
 */
using UnityEngine;
using System;
using RalmeNex.AssetBundles.Loader;
using System.Collections;
using static RalmeNex.Utils.Network;

namespace RalmeNex.AssetBundles
{
	public class BundleSpriteLoader
	{
		private Action<Sprite> onSpriteLoaded;
		
		private BundleLoadRequest currentRequest;

		public void LoadBundleSprite(string assetId, string url, bool allowRemoteLoad)
		{
			BundleLoadRequest request = new BundleLoadRequest (url, allowRemoteLoad);
			request.SubscribeOnBundleLoaded((loadRequest, bundle) =>
			{
				// With no subscriber at this point, the asset is never requested from the bundle.
				if (onSpriteLoaded != null)
				{
					if (bundle == null)
					{
						onSpriteLoaded(null);
					}
					else
					{
						// LoadBundleAsset polls this request once per frame. The cast below gives
						// null when the bundle holds no Sprite of that name.
						AssetBundleRequest bundleRequest = bundle.LoadAssetAsync<Sprite>(assetId);
                        AsyncExec.RunWithCallback<AssetBundleRequest, bool>(LoadBundleAsset, bundleRequest, ((bool state) =>
						{
                            Sprite loadedSprite = bundleRequest.asset as Sprite;
							if (onSpriteLoaded != null)
								onSpriteLoaded(loadedSprite);
						}));
					}
				}
			});

			// A BundleLoader must have run its Awake and set Instance before this call.
			BundleLoader.Instance.Load(request);
		}

        private IEnumerator LoadBundleAsset(AssetBundleRequest request, Action<bool> callback)
        {
            while (!request.isDone)
            {
                yield return null;
            }

            if (callback != null)
                callback(true);
        }

		public void SubscribeForSpriteLoaded(Action<Sprite> action)
		{
			onSpriteLoaded += action;
		}

		public void UnsubscribeForSpriteLoaded(Action<Sprite> action)
		{
			onSpriteLoaded -= action;
		}

		public void UnsubscribeForAllSpriteLoaded()
		{
			onSpriteLoaded = null;
		}
	}
}
