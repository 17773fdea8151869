// Stand-in for UnityEngine (engine): UnityWebRequest, asset bundles and the bundle cache, served from local files.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Finished as soon as it is made: every load here is synchronous.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>A downloaded bundle. Bundle files are blank placeholders, so every asset asked for is a
	/// blank one of that type and name.</summary>
	public class AssetBundle : Object
	{
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.asset = LoadAsset<T>(name);
			return request;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return Resources.Placeholder(typeof(T), name) as T;
		}
	}

	/// <summary>The bundle cache is always ready and holds nothing, so every bundle is read from its file.</summary>
	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes;

		public byte[] data
		{
			get { return bytes; }
		}

		public string text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}

		public void Dispose()
		{
		}
	}

	public class DownloadHandlerAssetBundle : DownloadHandler
	{
		internal AssetBundle bundle;

		public static AssetBundle GetContent(UnityWebRequest www)
		{
			DownloadHandlerAssetBundle handler = www == null ? null : www.downloadHandler as DownloadHandlerAssetBundle;
			return handler == null ? null : handler.bundle;
		}
	}

	/// <summary>
	/// Reads local files: a file:// URL or a plain path directly; a remote URL (http, https) from
	/// the folder named by the MSS_BUNDLE_ROOT setting (default: Bundles beside the program) plus
	/// the URL's path. A missing file is a network error.
	/// </summary>
	public class UnityWebRequest : IDisposable
	{
		private const string BundleRootVariable = "MSS_BUNDLE_ROOT";

		private readonly bool forBundle;
		private bool sent;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public bool isDone { get { return sent; } }
		public DownloadHandler downloadHandler { get; private set; }

		private UnityWebRequest(string url, bool forBundle)
		{
			this.url = url;
			this.forBundle = forBundle;
			downloadHandler = forBundle ? new DownloadHandlerAssetBundle() : new DownloadHandler();
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, false);
		}

		public static UnityWebRequest GetAssetBundle(string uri)
		{
			return new UnityWebRequest(uri, true);
		}

		public static UnityWebRequest GetAssetBundle(string uri, uint crc)
		{
			return new UnityWebRequest(uri, true);
		}

		public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
		{
			return new UnityWebRequest(uri, true);
		}

		public AsyncOperation Send()
		{
			return SendWebRequest();
		}

		public AsyncOperation SendWebRequest()
		{
			if (!sent)
			{
				sent = true;
				Load();
			}
			return new AsyncOperation();
		}

		private void Load()
		{
			string path = LocalPath(url);
			if (path == null || !File.Exists(path))
			{
				isNetworkError = true;
				error = "Cannot resolve destination host";
				return;
			}
			downloadHandler.bytes = File.ReadAllBytes(path);
			if (forBundle)
			{
				AssetBundle bundle = new AssetBundle();
				bundle.name = Path.GetFileNameWithoutExtension(path);
				((DownloadHandlerAssetBundle)downloadHandler).bundle = bundle;
			}
		}

		/// <summary>The local file a URL stands for, or null when it names none.</summary>
		internal static string LocalPath(string url)
		{
			if (string.IsNullOrEmpty(url))
				return null;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				return url;
			if (uri.IsFile)
				return uri.LocalPath;
			string root = Environment.GetEnvironmentVariable(BundleRootVariable);
			if (string.IsNullOrEmpty(root))
				root = Path.Combine(AppContext.BaseDirectory, "Bundles");
			string relative = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
			return Path.Combine(root, relative);
		}

		public void Dispose()
		{
			downloadHandler.Dispose();
		}
	}
}
