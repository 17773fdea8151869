/*
 * Serves bundle load requests through two coroutines started in Start, each handling one request
 * at a time. One reads local files or Unity's download cache, and the other downloads. Requests
 * enter through Load onto the cache stack. Those that are neither local nor cached move to the
 * remote stack when remote loading is allowed, or are answered with null otherwise. Both loops
 * share loadedBundles, keyed by URL, and later requests for the same URL get the stored bundle
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace RalmeNex.AssetBundles.Loader
{
    public class BundleLoader : MonoBehaviour
	{
		#region Singleton

		/// <summary>
		/// Set by the first Awake, and null until an Awake has run. Any later instance destroys its
		/// own GameObject.
		/// </summary>
		private static BundleLoader instance;

		public static BundleLoader Instance
		{
			get {
				return instance;
			}
		}

		#endregion
		
		private BundleLoadRequest currentLoadFromCacheRequest;
		private BundleLoadRequest currentRemoteLoadRequest;
		
		private Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
		
		/// <summary>
		/// These are stacks, so the most recently pushed request is served first.
		/// </summary>
		private Stack<BundleLoadRequest> loadFromCacheRequests = new Stack<BundleLoadRequest>();
		private Stack<BundleLoadRequest> loadRemoteRequests = new Stack<BundleLoadRequest>();
		
		private void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Debug.LogWarning("There are more than one BundlePreloader");
				Destroy(gameObject);
			}
			else instance = this;
		}
		
		public void Load(BundleLoadRequest request)
		{
			loadFromCacheRequests.Push(request);
		}
		
		private void Start()
		{
			StartCoroutine(NextCacheLoad());
			StartCoroutine(NextRemoteLoad());
		}
		
		private IEnumerator NextCacheLoad()
		{
			while(true)
			{
				while(!Caching.ready)
					yield return null;
	
				while(currentLoadFromCacheRequest == null && loadFromCacheRequests.Count <= 0)
					yield return null;
				
				if(currentLoadFromCacheRequest == null)
					currentLoadFromCacheRequest = loadFromCacheRequests.Pop();
	
				uint version = currentLoadFromCacheRequest.Version;

				string fullUrl = currentLoadFromCacheRequest.Url;
	
				bool bundleAlreadyExist = false;
				if(loadedBundles.ContainsKey(fullUrl))
				{
					AssetBundle existingBundle = loadedBundles[fullUrl];
					
					// An unloaded AssetBundle compares equal to null through Unity's overloaded
					// ==, so such an entry falls through to a fresh load.
					if(existingBundle != null)
					{
						currentLoadFromCacheRequest.NotifyBundleLoaded(existingBundle);
						bundleAlreadyExist = true;
					}
				}
	
				if(!bundleAlreadyExist)
				{
					// Version is always 0 here. A CRC of 0 in GetAssetBundle skips the CRC check,
					// and a network error becomes a null bundle passed to the request.
					if (currentLoadFromCacheRequest.IsLocal || Caching.IsVersionCached(fullUrl, (int)version))
					{
						UnityWebRequest request = UnityWebRequest.GetAssetBundle(fullUrl, version, 0);

						yield return request.Send();
						
						AssetBundle loadedBundle = !request.isNetworkError ? DownloadHandlerAssetBundle.GetContent(request) : null;
	
						// Both loops may load the same URL, so the key is checked before Add to
						// avoid a duplicate-key exception.
						if(loadedBundle != null && !loadedBundles.ContainsKey(fullUrl))
							loadedBundles.Add(fullUrl, loadedBundle);
	
						currentLoadFromCacheRequest.NotifyBundleLoaded(loadedBundle);
						
						request.Dispose();
					}
					else
					{
						if(currentLoadFromCacheRequest.AllowRemoteLoad)
							loadRemoteRequests.Push(currentLoadFromCacheRequest);
						else
							currentLoadFromCacheRequest.NotifyBundleLoaded(null);
					}
				}
	
				currentLoadFromCacheRequest = null;
			}
		}
	
		private IEnumerator NextRemoteLoad()
		{
			while(true)
			{
				while(!Caching.ready)
					yield return null;
	
				while(currentRemoteLoadRequest == null && loadRemoteRequests.Count <= 0)
					yield return null;

				if(currentRemoteLoadRequest == null)
					currentRemoteLoadRequest = loadRemoteRequests.Pop();

				uint version = currentRemoteLoadRequest.Version;

				string fullUrl = currentRemoteLoadRequest.Url;

				bool bundleAlreadyExist = false;
				if(loadedBundles.ContainsKey(fullUrl))
				{
					AssetBundle existingBundle = loadedBundles[fullUrl];
					
					if(existingBundle != null)
					{
						currentRemoteLoadRequest.NotifyBundleLoaded(existingBundle);
						bundleAlreadyExist = true;
					}
				}
	
				if(!bundleAlreadyExist)
				{
					// Remote requests are fetched with no cache check.
					UnityWebRequest request = UnityWebRequest.GetAssetBundle(fullUrl, version, 0);
					
					yield return request.Send();
					
					AssetBundle loadedBundle = !request.isNetworkError ? DownloadHandlerAssetBundle.GetContent(request) : null;
					
					if(loadedBundle != null && !loadedBundles.ContainsKey(fullUrl))
						loadedBundles.Add(fullUrl, loadedBundle);
					
					currentRemoteLoadRequest.NotifyBundleLoaded(loadedBundle);
					
					request.Dispose();	
				}
	
				currentRemoteLoadRequest = null;
			}
		}
	}
}
