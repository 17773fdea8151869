/*
 * Keeps the magic box state (two integer balances and the tick count of the last daily box reset)
 * in one object, which is read as JSON from PlayerPrefs on first use. Every static member goes
 * through a single lazily created instance. Each change is written back to PlayerPrefs at once. A
 * reset of the daily box is also pushed to subscribers with the stored tick value.
 */
using RalmeNex.RealTime;
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.MagicBox
{
	public class DataService
	{
		#region Fields, Constants

		private const string MAGICBOX_DATA_PLAYERPREFS_KEY = "MagicBox";

		/// <summary>
		/// Created on the first call to any static member, and all data access goes through it.
		/// </summary>
		private static DataService instance;
		private System.Action<long> onDailyBoxUpdated;

		private MagicBoxData data;

		#endregion Fields, Constants

		#region Ctor

		public DataService ()
		{

		}

		private static DataService Instance {
			get {
				if (instance == null) {
					instance = new DataService ();
				}
				return instance;
			}
		}

		public static int DefaultBoxBalance {
			get {
				return Instance.Data.defaultBoxBalance;
			}
		}

		public static int DailyBoxBalance {
			get {
				return Instance.Data.dailyBoxBalance;
			}
		}

		#endregion Ctor

		#region Public methods

		public static void SubscribeForDailyBoxUpdated (System.Action<long> action)
		{
			Instance.onDailyBoxUpdated += action;
		}

		public static void UnsubscribeForDailyBoxUpdated (System.Action<long> action)
		{
			Instance.onDailyBoxUpdated -= action;
		}
		public static long GetDailyBoxResetTime ()
		{
			return Instance.Data.dailyBoxResetTime;
		}

		public static void ResetDailyBox ()
		{
			// The daily box has bee activated, so save its activation time
			long activatedTime = RealDateTime.UtcNow.Ticks;
			// The same tick value is stored, saved and passed to listeners, so subscribers get
			// exactly what GetDailyBoxResetTime will return.
			Instance.Data.dailyBoxResetTime = activatedTime;
			Instance.SaveDataToPrefs ();
			Instance.NotifyDailyBoxUpdated (activatedTime);
		}

		public static void ApplyDefaultBoxBalance (int amount)
		{
			// The amount is added as given, so a negative amount lowers the balance, and the new
			// sum is saved right away.
			Instance.Data.defaultBoxBalance += amount;
			Instance.SaveDataToPrefs ();
		}

		public static void ApplyDailyBoxBalance (int amount)
		{
			Instance.Data.dailyBoxBalance += amount;
			Instance.SaveDataToPrefs ();
		}

		#endregion Public methods

		#region Internal methods

		private MagicBoxData Data {
			get {
				// load the data if it is not yet loaded
				if (data == null) {
					// Missing or empty stored JSON yields a fresh MagicBoxData with its default
					// field values.
					data = LoadDataFromPrefs ();
				}

				return data;
			}
		}

		private void NotifyDailyBoxUpdated (long activatedTime)
		{
			if (onDailyBoxUpdated != null) {
				onDailyBoxUpdated (activatedTime);
			}
		}

		private MagicBoxData LoadDataFromPrefs ()
		{
			string json = PlayerPrefs.GetString (MAGICBOX_DATA_PLAYERPREFS_KEY);
			if (!string.IsNullOrEmpty (json)) {
				return JsonUtility.FromJson<MagicBoxData> (json);
			}

			return new MagicBoxData ();
		}

		private void SaveDataToPrefs ()
		{
			string json = JsonUtility.ToJson (Data);

			Debug.Log ("MagicBox saved:");
			Debug.Log (json);
			PlayerPrefs.SetString (MAGICBOX_DATA_PLAYERPREFS_KEY, json);
			PlayerPrefs.Save ();
		}

		#endregion Internal methods
	}
}
