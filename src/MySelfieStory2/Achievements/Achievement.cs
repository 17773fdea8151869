/*
 * Builds runtime Achievement objects from achievement definitions that are loaded once and then
 * cached. Each Achievement tracks a count toward a target. ConfigService answers every lookup by
 * scanning the definition list in order, and it returns a fallback value when an id is absent. An
 * Achievement copies its fields from ConfigService when it is constructed, and it starts as
 * Finished if the save data says so. Otherwise it becomes Completed when Count reaches
 * TargetCount. Finish then records the achievement, deposits its award into the wallet and locks
 * the state, so the award is paid only from Completed.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Vk;

using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.LocalNotifications;


namespace RalmeNex.MySelfieStory2.Achievements
{
	[System.Serializable]
	public class AchievementsData {
		public List<int> finishedAchievements = new List<int> ();
	}

	[System.Serializable]
	public class AchievementConfig {
		public int id;
		public AchievementType type;
		public string contentId;
		public WalletMoney award;
		/// <summary>
		/// Defaults to one, so a single counted event completes the achievement; Progress divides
		/// Count by this value.
		/// </summary>
		public int targetCount = 1;
	}

	[System.Serializable]
	public class AchievementConfigs {
		public List<AchievementConfig> achievements;
	}

	public class AchievementConfigsAsset : ScriptableObject {
		public AchievementConfigs config;
	}

	public class Achievement {
		public System.Action<float, Achievement> onProgressUpdated;
		public System.Action<AchievementState, Achievement> onStateUpdated;

		public int Id { get; private set; }
		public string ContentId { get; private set; }
		public AchievementType Type { get; private set; }
		public WalletMoney Award { get;  private set; }
		public int TargetCount { get;  private set; }

		AchievementState state;
		public Achievement (int id)
		{
			Id = id;
			Type = ConfigService.GetAchievementType (Id);
			ContentId = ConfigService.GetAchievementContentId (Id);
			TargetCount = ConfigService.GetAchievementTargetCount (Id);
			Award = ConfigService.GetAchievementAward (Id);

			// Only Finished is restored from save data; Count always starts at zero on a newly
			// built Achievement.
			if (DataService.IsAchievementFinished (Id)) {
				state = AchievementState.Finished;
			}
		}

		int count;
		public int Count { 
			get { 
				return count; 
			} 
			// Assigning the current value does nothing. Otherwise listeners get the new progress
			// first, and reaching a progress of 1 then requests Completed, which the State setter
			// ignores if the achievement is already Finished.
			private set {
				if (value != count) {
					count = value;
					if (onProgressUpdated != null) {
						onProgressUpdated (Progress, this);
					}
					if (Progress >= 1) {
						State = AchievementState.Completed;
					}
				}
			} 
		}
		public AchievementState State {
			get { 
				return state; 
			} 
			set {
				// Finished is terminal: once it is set, no later assignment changes the state or
				// fires onStateUpdated, including the Completed request from Count.
				if (state == AchievementState.Finished) {
					return;
				}
				if (state != value) {
					state = value; 
					if (onStateUpdated != null) {
						onStateUpdated (state, this);
					}
				}
			}
		}
		public float Progress {
			get { 
				// Example: Count 3 with TargetCount 5 gives 0.6, and Count 7 clamps to 1.
				return Mathf.Clamp01 ((float)Count / TargetCount);
			}
		}

		/// <summary>
		/// Adds a delta to the running count rather than setting a total.
		/// </summary>
		internal void IncreaseCount(int count){
			Count += count;
		}

		internal void Finish ()
		{
			// Calling Finish before completion, or a second time, does nothing, so one Achievement
			// object deposits its award at most once.
			if (State == AchievementState.Completed) {
				DataService.FinishAchievement (Id);
				RalmeNex.MySelfieStory2.Wallet.DataService.Deposit (Award);
				State = AchievementState.Finished;
			}
		}
	}
		
	public class ConfigService : MonoBehaviour
	{
		public static readonly string iOSLocalIconsRootUrl = "iOS/Achievements/";
		public static readonly string androidLocalIconsRootUrl = "Android/Achievements/";

		const string CONFIGS_ASSET_PATH = "AchievementConfigs";

		static AchievementConfigs achievementConfigs;
		/// <summary>
		/// Loaded lazily on first access and then cached for the process. It hands the bundled
		/// asset's name and config to RemoteConfigService.GetJsonObject and keeps whatever that
		/// call returns.
		/// </summary>
		static AchievementConfigs AchievementConfigs { 
			get { 
				if (achievementConfigs == null) {
					var asset = Resources.Load<AchievementConfigsAsset>(CONFIGS_ASSET_PATH);
					achievementConfigs = RemoteConfig.RemoteConfigService.GetJsonObject<AchievementConfigs>(asset.name, asset.config, null); 
				}
				return achievementConfigs; 
			} 
		}

		/// <summary>
		/// BestPhoto achievements reuse their selfie's image id. Every other type maps to a
		/// per-type id, for example AchievementContent_3 for type value 3.
		/// </summary>
		public static string GetAchievementIconId ( int id) {
			AchievementType type = GetAchievementType (id);
			if (type == AchievementType.BestPhoto) {
				var contentId = ConfigService.GetAchievementContentId (id);
				return Selfies.ConfigService.GetConfig (contentId).ImageId;
			} else {
				return string.Format ("AchievementContent_{0}", (int)type);
			}
		}

		public static string GetAchievementIconPath (int id) {
			AchievementType type = GetAchievementType (id);
			if (type == AchievementType.BestPhoto) {
				var contentId = ConfigService.GetAchievementContentId (id);
				return Selfies.ConfigService.GetConfig (contentId).SmallImageUrl;
			}

			// Other types resolve under StreamingAssets with a lowercased file name, for example
			// .../Android/Achievements/achievementcontent_3.
			string imageUrl = string.Format("achievementcontent_{0}",(int)type);
			string fileUrl = Path.Combine (Application.streamingAssetsPath, androidLocalIconsRootUrl);
			return Path.Combine (fileUrl, imageUrl.ToLower());
		}

		public static List<int> GetAchievementIds () {
			List<int> idsList = new List<int> ();

			foreach (var config in AchievementConfigs.achievements) {
				idsList.Add (config.id);
			}
			return idsList;
		}

		public static AchievementType GetAchievementType (int id) {
			foreach (var config in AchievementConfigs.achievements) {
				if (config.id == id) {
					return config.type;
				}
			}
			// Unknown ids fall back to Followers, so a missing definition looks like a real
			// Followers achievement.
			return AchievementType.Followers;
		}

		public static string GetAchievementContentId (int id) {
			foreach (var config in AchievementConfigs.achievements) {
				if (config.id == id) {
					return config.contentId;
				}
			}
			return string.Empty;
		}

		public static int GetAchievementTargetCount (int id) {
			foreach (var config in AchievementConfigs.achievements) {
				if (config.id == id) {
					return config.targetCount;
				}
			}
			// Unknown ids get a target of zero.
			return 0;
		}

		public static WalletMoney GetAchievementAward (int id) {
			foreach (var config in AchievementConfigs.achievements) {
				if (config.id == id) {
					return config.award;
				}
			}
			// Unknown ids get an award of zero coins.
			return new WalletMoney (WalletMoneyType.Coins, 0);
		}
	}
}
