// Stand-in for UnityEngine (engine): Debug, writing the log to standard output.
using System;

namespace UnityEngine
{
	/// <summary>Each message is one line on Console.Out; warnings, errors and exceptions are prefixed.</summary>
	public static class Debug
	{
		private static string Text(object message)
		{
			return message != null ? message.ToString() : "Null";
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + exception);
		}
	}
}
