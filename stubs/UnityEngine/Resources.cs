// Stand-in for UnityEngine (engine): Resources, reading assets as JSON files beside the built game.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An asset at load path P is the file Resources/P.json under the program's folder; a missing
	/// file loads as null. ScriptableObjects are filled from the file's fields, a GameObject or
	/// component load gives an inactive template (see SerializedData.BuildObject), and any other
	/// asset type (Sprite, Texture, AudioClip...) is a blank placeholder. The asset's name is the
	/// last part of the path, and loading a path again returns the same object.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path) || systemTypeInstance == null)
				return null;
			string key = path.Replace('\\', '/');
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset != null)
				return Fit(asset, systemTypeInstance);

			string file = Path.Combine(AppContext.BaseDirectory, "Resources", key + ".json");
			if (!File.Exists(file))
				return null;
			string name = key.Substring(key.LastIndexOf('/') + 1);
			JToken json = SerializedData.Parse(File.ReadAllText(file));

			Type type = systemTypeInstance;
			if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)
				|| type == typeof(GameObject) || type == typeof(Object))
			{
				asset = SerializedData.BuildObject(json, type, name);
				if (asset is Component)
					asset = ((Component)asset).gameObject;
			}
			else
			{
				asset = Placeholder(type, name);
			}
			if (asset == null)
				return null;
			loaded[key] = asset;
			return Fit(asset, systemTypeInstance);
		}

		/// <summary>Nothing is held that needs freeing; loaded assets stay the same objects.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		private static Object Fit(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset))
				return asset;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return null;
		}

		/// <summary>A blank asset of that type and name (art and sound are not loaded).</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type.IsAbstract || type.IsInterface)
				return null;
			Object asset = (Object)Object.NewInstance(type);
			asset.name = name;
			return asset;
		}
	}
}
