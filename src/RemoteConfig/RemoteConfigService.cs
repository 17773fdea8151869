/*
 * Static front for Firebase Remote Config in which each call first checks
 * FirebaseAppInitializer.IsInitialized. Before initialization, fetches and defaults are skipped,
 * ActivateFetched returns false and GetJsonObject returns the caller's default. Fetched values
 * become readable only after a later ActivateFetched.
 */
using Firebase.RemoteConfig;
using RalmeNex.FirebaseUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.RemoteConfig
{
	public class RemoteConfigService
	{
		private static bool IsInitialized
		{
			get
			{
				return FirebaseAppInitializer.IsInitialized;
			}
		}

		public static void FetchAsync()
		{
			if(RemoteConfigService.IsInitialized)
			{
				// A zero cache expiration asks for fresh values. The returned task is not awaited,
				// so this returns before the fetch completes.
				FirebaseRemoteConfig.FetchAsync(new TimeSpan(0L));
			}
		}

		public static bool ActivateFetched()
		{
			return RemoteConfigService.IsInitialized&& FirebaseRemoteConfig.ActivateFetched();
		}

		public static void SetDefaults(IDictionary<string,object> defaults,string nameSpace=null)
		{
			if(RemoteConfigService.IsInitialized)
			{
				FirebaseRemoteConfig.SetDefaults(defaults,nameSpace);
			}
		}

		private static string GetStringValue(string key,string nameSpace=null)
		{
			string result;
			if(RemoteConfigService.IsInitialized)
			{
				result=RemoteConfigService.GetFirebaseValue(key,nameSpace).StringValue;
			}
			else
			{
				result=null;
			}
			return result;
		}

		public static T GetJsonObject<T>(string key,T defaultObj,string nameSpace=null)
		{
			string stringValue=RemoteConfigService.GetStringValue(key,nameSpace);
			if(!string.IsNullOrEmpty(stringValue))
			{
				// JsonUtility fills T's serializable fields. A null or empty string, or a null
				// result, leads to defaultObj.
				T value=JsonUtility.FromJson<T>(stringValue);
				if(value!=null)
				{
					return value;
				}
			}
			return defaultObj;
		}

		private static ConfigValue GetFirebaseValue(string key,string nameSpace=null)
		{
			return FirebaseRemoteConfig.GetValue(key,nameSpace);
		}
	}
}
