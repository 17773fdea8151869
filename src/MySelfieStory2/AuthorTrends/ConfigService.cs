/*
 * Looks up a trend's author, overriding fame and duration by scanning the trends config for the
 * first entry whose trend id matches, and falls back to a fixed default when none does. The config
 * is built once, on first use, by passing the Resources asset's name and bundled config to
 * RemoteConfigService.GetJsonObject, then cached in a static field.
 */
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
	public class ConfigService
	{
		private const string TREND_CONFIGS_ASSET_PATH = "AuthorTrendConfigs";

		private static AuthorTrendsConfig authorTrendConfigs;

		private static AuthorTrendsConfig AuthorTrendConfigs
		{
			get
			{
				if (authorTrendConfigs == null)
				{

					var asset = Resources.Load<AuthorTrendsConfigAsset>(path: TREND_CONFIGS_ASSET_PATH);
					authorTrendConfigs = RemoteConfigService.GetJsonObject(asset.name, asset.config);
				}
				return authorTrendConfigs;
			}
		}

		public static AuthorId GetAuthorId(int id)
		{
			foreach (var trend in AuthorTrendConfigs.trends)
			{
				if (trend.trendId == id)
				{
					return trend.authorId;
				}
			}
			// An id missing from the config yields this default author instead of an error.
			return AuthorId.AmberNose;
		}

		public static AuthorFame GetOverrideFame(int id)
		{
			foreach (var trend in AuthorTrendConfigs.trends)
			{
				if (trend.trendId == id)
				{
					return trend.ovverideFame;
				}
			}
			return AuthorFame.SuperStar;
		}

		public static int GetDurationMinutes(int id)
		{
			foreach (var trend in AuthorTrendConfigs.trends)
			{
				if (trend.trendId == id)
				{
					return trend.durationMinutes;
				}
			}
			// Unknown ids report a duration of zero minutes.
			return 0;
		}
	}
}
