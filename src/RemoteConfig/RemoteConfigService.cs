using Firebase.RemoteConfig;
using RalmeNex.FirebaseUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.RemoteConfig
{
	/// <summary>
	/// Static Firebase Remote Config access; every call is a no-op or returns its fallback until
	/// Firebase is initialized.
	/// </summary>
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
			bool isInitialized=RemoteConfigService.IsInitialized;
			if(isInitialized)
			{
				// A zero cache expiry asks for fresh values on every fetch; the task is not
				// awaited.
				FirebaseRemoteConfig.FetchAsync(new TimeSpan(0L));
			}
		}

		/// <summary>
		/// Returns false before Firebase is initialized.
		/// </summary>
		public static bool ActivateFetched()
		{
			bool isInitialized=RemoteConfigService.IsInitialized;
			return isInitialized&& FirebaseRemoteConfig.ActivateFetched();
		}

		public static void SetDefaults(IDictionary<string,object> defaults,string nameSpace=null)
		{
			bool isInitialized=RemoteConfigService.IsInitialized;
			if(isInitialized)
			{
				FirebaseRemoteConfig.SetDefaults(defaults,nameSpace);
			}
		}

		/// <summary>
		/// Returns null before Firebase is initialized, which GetJsonObject treats as absent.
		/// </summary>
		private static string GetStringValue(string key,string nameSpace=null)
		{
			bool isInitialized=RemoteConfigService.IsInitialized;
			string result;
			if(isInitialized)
			{
				ConfigValue firebaseValue=RemoteConfigService.GetFirebaseValue(key,nameSpace);
				result=firebaseValue.StringValue;
			}
			else
			{
				result=null;
			}
			return result;
		}

		/// <summary>
		/// Returns defaultObj when the key is empty, absent or not initialized, or when parsing
		/// gives null. Malformed JSON is not caught here.
		/// </summary>
		public static T GetJsonObject<T>(string key,T defaultObj,string nameSpace=null)
		{
			string stringValue=RemoteConfigService.GetStringValue(key,nameSpace);
			bool flag=!string.IsNullOrEmpty(stringValue);
			T result;
			if(flag)
			{
				T t=JsonUtility.FromJson<T>(stringValue);
				bool flag2=t!=null;
				if(flag2)
				{
					result=t;
					return result;
				}
			}
			result=defaultObj;
			return result;
		}

		private static ConfigValue GetFirebaseValue(string key,string nameSpace=null)
		{
			return FirebaseRemoteConfig.GetValue(key,nameSpace);
		}
	}
}
