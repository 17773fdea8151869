/*
 * Reads system uptime ticks from a Java class through Unity's Android bridge. An exception from
 * the static call is logged and turned into 0, so callers see 0 rather than an exception.
 */
using System;
using UnityEngine;

namespace RalmeNex.RealTime
{
	public class SystemUptimeAndroid : SystemUptimePlatform
	{
		private AndroidJavaObject sdk;

		private AndroidJavaClass sdkClass;

		public override long GetSystemUptimeTicks()
		{
			this.sdkClass=new AndroidJavaClass("ru.ralmenex.systemuptime.SystemUptime");
			long result;
			try
			{
				long @static=this.sdkClass.CallStatic<long>("GetSystemUptimeTicks",new object[0]);
				result=@static;
			}
			catch(Exception exception)
			{
				Debug.Log("SystemUptimeAndroid "+exception.Message);
				result=0L;
			}
			return result;
		}
	}
}
