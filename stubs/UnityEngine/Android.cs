// Stand-in for UnityEngine (engine): the Android Java bridge, serving only the system-uptime plugin.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Only ru.ralmenex.systemuptime.SystemUptime.GetSystemUptimeTicks answers (this
	/// machine's uptime in 100 ns ticks); any other call throws, as a missing Java class would.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		private const string UptimeClass = "ru.ralmenex.systemuptime.SystemUptime";

		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == UptimeClass && methodName == "GetSystemUptimeTicks" && typeof(T) == typeof(long))
				return (T)(object)UptimeTicks();
			throw new Exception("java.lang.NoSuchMethodError: no static method " + methodName + " in " + className);
		}

		private static long UptimeTicks()
		{
			try
			{
				string text = File.ReadAllText("/proc/uptime");
				string seconds = text.Split(' ')[0];
				return (long)(double.Parse(seconds, CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond);
			}
			catch (Exception)
			{
				return Environment.TickCount64 * TimeSpan.TicksPerMillisecond;
			}
		}
	}
}
