// Stand-in for UnityEngine (engine): PlayerPrefs, kept in one JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keys and values live in persistentDataPath/playerprefs.json, read on first use and written
	/// after every change (a crash loses nothing). A key holds one kind of value: reading it as
	/// another kind gives the default, as the engine does.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "playerprefs.json";

		private static Dictionary<string, JValue> values;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		private static Dictionary<string, JValue> Values
		{
			get
			{
				string path = FilePath;
				// A new persistentDataPath (a test's fresh folder) is a new store.
				if (values == null || loadedFrom != path)
				{
					values = Read(path);
					loadedFrom = path;
				}
				return values;
			}
		}

		private static Dictionary<string, JValue> Read(string path)
		{
			Dictionary<string, JValue> result = new Dictionary<string, JValue>();
			if (!File.Exists(path))
				return result;
			string text = File.ReadAllText(path);
			if (string.IsNullOrWhiteSpace(text))
				return result;
			JObject obj;
			using (JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
				obj = JObject.Load(reader);
			foreach (JProperty property in obj.Properties())
			{
				JValue value = property.Value as JValue;
				if (value != null)
					result[property.Name] = value;
			}
			return result;
		}

		private static void Write()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			JObject obj = new JObject();
			foreach (KeyValuePair<string, JValue> pair in Values)
				obj[pair.Key] = pair.Value;
			string temp = path + ".tmp";
			File.WriteAllText(temp, obj.ToString(Formatting.Indented));
			File.Move(temp, path, true);
		}

		private static void Set(string key, JValue value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			Values[key] = value;
			Write();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, new JValue((long)value));
		}

		public static void SetString(string key, string value)
		{
			Set(key, new JValue(value ?? ""));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			JValue value;
			if (key != null && Values.TryGetValue(key, out value) && value.Type == JTokenType.Integer)
				return (int)(long)value;
			return defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			JValue value;
			if (key != null && Values.TryGetValue(key, out value) && value.Type == JTokenType.String)
				return (string)value;
			return defaultValue;
		}

		/// <summary>Every change is already on disk; this writes the file once more.</summary>
		public static void Save()
		{
			Write();
		}
	}
}
