// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): values come from a local JSON file named by MSS_REMOTE_CONFIG.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
	public struct ConfigValue
	{
		internal ConfigValue(string value)
		{
			StringValue = value ?? string.Empty;
		}

		/// <summary>"" when the key has no value.</summary>
		public string StringValue { get; private set; }
	}

	/// <summary>
	/// The file named by MSS_REMOTE_CONFIG plays the server: a JSON object of key -> string or object
	/// (objects are handed out as JSON text). Its content is taken as the config activated in an
	/// earlier session; FetchAsync reads the file again and ActivateFetched makes that read current.
	/// Without the setting or the file every key is "" unless SetDefaults gave it a value.
	/// </summary>
	public static class FirebaseRemoteConfig
	{
		private static readonly object gate = new object();
		private static Dictionary<string, string> active;
		private static Dictionary<string, string> fetched;
		private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			Dictionary<string, string> values = ReadFile();
			lock (gate)
			{
				fetched = values;
			}
			return Task.CompletedTask;
		}

		/// <summary>True when a fetch since the last activation was made current.</summary>
		public static bool ActivateFetched()
		{
			lock (gate)
			{
				if (fetched == null)
				{
					return false;
				}
				active = fetched;
				fetched = null;
				return true;
			}
		}

		public static void SetDefaults(IDictionary<string, object> defaultValues, string defaultsNamespace)
		{
			lock (gate)
			{
				foreach (var pair in defaultValues)
				{
					defaults[pair.Key] = pair.Value == null ? null : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				}
			}
		}

		/// <summary>The namespace is not used: the file holds one flat set of keys.</summary>
		public static ConfigValue GetValue(string key, string configNamespace)
		{
			Dictionary<string, string> values;
			lock (gate)
			{
				if (active == null)
				{
					active = ReadFile();
				}
				values = active;
			}
			string value;
			if (key != null && values.TryGetValue(key, out value))
			{
				return new ConfigValue(value);
			}
			lock (gate)
			{
				defaults.TryGetValue(key ?? string.Empty, out value);
			}
			return new ConfigValue(value);
		}

		private static Dictionary<string, string> ReadFile()
		{
			var values = new Dictionary<string, string>();
			string path = Environment.GetEnvironmentVariable("MSS_REMOTE_CONFIG");
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				return values;
			}
			JObject root = JObject.Parse(File.ReadAllText(path));
			foreach (var property in root.Properties())
			{
				JToken token = property.Value;
				values[property.Name] = token.Type == JTokenType.String
					? (string)token
					: token.Type == JTokenType.Null ? string.Empty : token.ToString(Formatting.None);
			}
			return values;
		}
	}
}
