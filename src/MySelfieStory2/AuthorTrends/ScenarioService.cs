/*
 * Unlocks trends from a hashtag count by offering DataService.TryAddTrend each scenario entry
 * whose threshold is at or below the count, including trends unlocked on earlier calls. The
 * scenario is loaded lazily from Resources through the remote config and cached in a static field.
 */
using UnityEngine;
using RalmeNex.RemoteConfig;


namespace RalmeNex.MySelfieStory2.AuthorTrends
{
	public class ScenarioService
	{
		private const string SCENARIO_ASSET_PATH = "AuthorTrendsScenario";

		private static AuthorTrendsScenario scenarioConfig;

		private static AuthorTrendsScenario ScenarioConfig
		{
			get
			{
				if (scenarioConfig == null)
				{
					var asset = Resources.Load<AuthorTrendsScenarioAsset>(path: SCENARIO_ASSET_PATH);
					scenarioConfig = RemoteConfigService.GetJsonObject(asset.name, asset.scenarioConfig);
				}
				return scenarioConfig;
			}
		}

		public static void UpdateTrends(int hashtagsCount)
		{
			foreach (var trend in ScenarioConfig.trends) {
                if (trend.hashtagsCountToUnlock <= hashtagsCount) {
					DataService.TryAddTrend(trend.trendId);
				}
            }
		}
	}
}
