using System;
using System.Collections;
using RalmeNex.Utils;
using UnityEngine;
using UnityEngine.Networking;

namespace RalmeNex.Social
{
	/// <summary>
	/// A profile picture fetched from its URL (or local path) on first Load. Loads asked for while
	/// one is running share it; after a failed load IsLoaded stays false and Load tries again.
	/// </summary>
	public class SocialNetworkImage : ISocialNetworkImage
	{
		private readonly string url;
		private Action<ISocialNetworkImage> onLoaded;
		private bool loading;

		public SocialNetworkImage(string url)
		{
			this.url = url;
		}

		public Texture2D Image { get; private set; }

		public bool IsLoaded
		{
			get { return Image != null; }
		}

		public int Width
		{
			get { return IsLoaded ? Image.width : 0; }
		}

		public int Height
		{
			get { return IsLoaded ? Image.height : 0; }
		}

		public void Load(Action<ISocialNetworkImage> callback)
		{
			if (IsLoaded)
			{
				if (callback != null)
				{
					callback(this);
				}
				return;
			}

			onLoaded += callback;
			if (loading)
			{
				return;
			}
			loading = true;
			Network.AsyncExec.RunWithCallback<string, Texture2D>(Download, url, texture =>
			{
				loading = false;
				Image = texture;
				Action<ISocialNetworkImage> handlers = onLoaded;
				onLoaded = null;
				if (handlers != null)
				{
					handlers(this);
				}
			});
		}

		private static IEnumerator Download(string url, Action<Texture2D> callback)
		{
			using (UnityWebRequest request = UnityWebRequest.Get(url))
			{
				yield return request.SendWebRequest();

				Texture2D texture = null;
				if (!request.isNetworkError && !request.isHttpError)
				{
					texture = new Texture2D(2, 2);
					if (!texture.LoadImage(request.downloadHandler.data))
					{
						texture = null;
					}
				}
				callback(texture);
			}
		}
	}
}
