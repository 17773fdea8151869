/*
 * Central lookup for comment authors. Names, fame labels and comment texts come from localization
 * terms keyed by the integer id. Avatar ids and paths are built from a zero-padded three-digit
 * number. Fame, gender and unlock thresholds are found by scanning two configs, each loaded lazily
 * from a Resources asset through RemoteConfigService.GetJsonObject and cached in a static field.
 * GetAvailableAuthors feeds the author unlock step in ScenarioService.
 */
using RalmeNex.Localization;
using RalmeNex.Utils;
using UnityEngine;
using RalmeNex.RemoteConfig;
using RalmeNex.MySelfieStory2.Levels;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Selfies;
using System.IO;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
	public class ConfigService
	{

		private const string COMMENTS_AUTHOR_CONFIGS_ASSET_PATH = "AuthorConfigs";
		private const string COMMENTS_AUTHORS_SCENARIO_ASSET_PATH = "AuthorsScenario";


		private static CommentAuthorConfigs authorConfigs;
		private static CommentsAuthorsScenario authorsScenario;

		public static readonly string iOSLocalAvatarsRootUrl = "iOS/CommentAuthors/";
		public static readonly string androidLocalAvatarRootUrl = "Android/CommentAuthors/";


		private static CommentAuthorConfigs AuthorConfigs
		{
			get {
				if (authorConfigs == null)
				{
					var asset = Resources.Load<CommentsAuthorConfigsAsset>(path: COMMENTS_AUTHOR_CONFIGS_ASSET_PATH);
					authorConfigs = RemoteConfigService.GetJsonObject(asset.name, asset.config);
				}
				return authorConfigs;
			}
		}

		private static CommentsAuthorsScenario AuthorsScenario
		{
			get
			{
				if (authorsScenario == null)
				{
					var asset = Resources.Load<CommentsAuthorsScenarioAsset>(path: COMMENTS_AUTHORS_SCENARIO_ASSET_PATH);
					authorsScenario = RemoteConfigService.GetJsonObject(asset.name, asset.scenarioConfig);
				}
				return authorsScenario;
			}
		}

		public static string GetAuthorName(AuthorId id)
		{
			return LocalizationManager.GetTranslation(Terms.CommentAuthorName((int)id), id.ToString());
		}

		public static string GetAuthorFameText(AuthorFame id)
		{
			return LocalizationManager.GetTranslation(Terms.CommentAuthorFame((int)id), id.ToString());
		}

		public static string GetCommentText(int id)
		{
			return LocalizationManager.GetTranslation(Terms.Comment(id));
		}

		public static string GetAuthorImageId(AuthorId id)
		{
			// The D3 format pads the id to three digits, so id 7 gives CommentAuthor007.
			return string.Format("CommentAuthor{0:D3}", (int)id);
		}

		public static string GetAuthorSmallAvatarPath(AuthorId id)
		{
			// Small and large avatars share the Android root under streaming assets and the same
			// lowercase name, so id 12 ends in Android/CommentAuthors/commentauthor012.
			string spriteLocalPath = Path.Combine(Application.streamingAssetsPath, androidLocalAvatarRootUrl);
			return Path.Combine(spriteLocalPath, string.Format("commentauthor{0:D3}", (int)id));
		}

		public static string GetAuthorLargeAvatarPath(AuthorId id)
		{
			string spriteLocalPath = Path.Combine(Application.streamingAssetsPath, androidLocalAvatarRootUrl);
			return Path.Combine(spriteLocalPath, string.Format("commentauthor{0:D3}", (int)id));
		}

		public static AuthorFame GetAuthorFame(AuthorId id)
		{
			foreach (var configAuthor in AuthorConfigs.authors)
			{
				if (configAuthor.id == id)
				{
					return configAuthor.fame;
				}
			}
			// Authors missing from the config default to this fame; gender below does the same
			// with Female.
			return AuthorFame.JustFriend;
		}

		public static AuthorGender GetAuthorGender(AuthorId id)
		{
			foreach (var configAuthor in AuthorConfigs.authors)
			{
				if (configAuthor.id == id)
				{
					return configAuthor.gender;
				}
			}
			return AuthorGender.Female;
		}

		public static int GetFollowersCountToUnlock(AuthorId id)
		{
			foreach (var scenarioItem in AuthorsScenario.authors)
			{
				if (scenarioItem.authorId == id)
				{
					return scenarioItem.followersCountToUnlock;
				}
			}
			// An author missing from the scenario is reported with a threshold of zero.
			return 0;
		}

		public static List<AuthorId> GetAvailableAuthors(int followersCount)
		{
			var availableAuthorsIds = new List<AuthorId>();
			foreach (var scenarioItem in AuthorsScenario.authors)
			{
				// The check is inclusive. With thresholds 0, 100 and 500 and 100 followers, the
				// first two authors are returned, in scenario order.
				if (scenarioItem.followersCountToUnlock <= followersCount)
				{
					availableAuthorsIds.Add(scenarioItem.authorId);
				}
			}

			return availableAuthorsIds;
		}
	}
}
