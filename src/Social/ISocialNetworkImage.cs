using System;
using UnityEngine;

namespace RalmeNex.Social
{
	/// <summary>
	/// Wrapper for social network's image
	/// </summary>
	public interface ISocialNetworkImage
	{
		Texture2D Image { get; }
		/// <summary>
		/// Image and the size values are meaningful only after a Load call has finished.
		/// </summary>
		bool IsLoaded { get; }

		int Width { get; }
		int Height { get; }

		/// <summary>
		/// The callback receives this same image wrapper.
		/// </summary>
		void Load(Action<ISocialNetworkImage> callback);
	}
	
}
