// Stand-in for Firebase Analytics (Firebase.Analytics): events are appended as lines to a local log (MSS_ANALYTICS_LOG).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public Parameter(string parameterName, string parameterValue)
		{
			Name = parameterName;
			Text = parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
		{
			Name = parameterName;
			Text = parameterValue.ToString(CultureInfo.InvariantCulture);
		}

		public Parameter(string parameterName, double parameterValue)
		{
			Name = parameterName;
			Text = parameterValue.ToString("R", CultureInfo.InvariantCulture);
		}

		internal string Name { get; private set; }
		internal string Text { get; private set; }
	}

	/// <summary>
	/// One line per event: the event name, then name=value for each parameter, tab separated.
	/// The log is MSS_ANALYTICS_LOG, or analytics.log in Application.persistentDataPath.
	/// </summary>
	public static class FirebaseAnalytics
	{
		private static readonly object gate = new object();

		public static void LogEvent(string name)
		{
			LogEvent(name, new Parameter[0]);
		}

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		/// <summary>
		/// The event is written straight to a local file, and a failing write throws to the caller,
		/// unlike Firebase Analytics, which checks names and uploads events in batches; here any
		/// name is written as given.
		/// </summary>
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			var line = new StringBuilder(name);
			if (parameters != null)
			{
				foreach (Parameter parameter in parameters)
				{
					line.Append('\t').Append(parameter.Name).Append('=').Append(Flat(parameter.Text));
				}
			}
			string path = LogPath();
			lock (gate)
			{
				string folder = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(folder))
				{
					Directory.CreateDirectory(folder);
				}
				File.AppendAllText(path, line.Append('\n').ToString());
			}
		}

		private static string Flat(string text)
		{
			return text == null ? string.Empty : text.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}

		private static string LogPath()
		{
			string path = Environment.GetEnvironmentVariable("MSS_ANALYTICS_LOG");
			if (!string.IsNullOrEmpty(path))
			{
				return path;
			}
			return Path.Combine(UnityEngine.Application.persistentDataPath, "analytics.log");
		}
	}
}
