/*
 * Conditions a comment pack can require of a selfie. Each is a ScriptableObject whose IsTriggered
 * reads one figure for the selfie id and checks it against an inclusive range. Growth triggers
 * read profile statistics as floats, while rating, attempts, hashtag and share triggers read
 * selfie data. The ball trigger instead asks whether the selfie's level contains a given ball
 * type.
 */
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.BallsGame;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
	public abstract class SelfieTrigger : ScriptableObject
	{
		public abstract bool IsTriggered(string selfieId);
	}

	public class SelfieFollowersGrowthTrigger : SelfieTrigger
	{
		public float minGrowth;
		public float maxGrowth;

		public override bool IsTriggered(string selfieId)
		{
			SelfieStatistic selfieStatistic = RalmeNex.MySelfieStory2.ProfileStatistic.DataService.GetSelfieStat(selfieId);

			// Both bounds are inclusive, so a min equal to the max matches only that value, and a
			// min above the max never matches.
			return selfieStatistic.followersGrowth >= minGrowth && selfieStatistic.followersGrowth <= maxGrowth;
		}
	}

	public class SelfieViewsGrowthTrigger : SelfieTrigger
	{
		public float minGrowth;
		public float maxGrowth;

		public override bool IsTriggered(string selfieId)
		{
			SelfieStatistic selfieStatistic = RalmeNex.MySelfieStory2.ProfileStatistic.DataService.GetSelfieStat(selfieId);

			return selfieStatistic.viewsGrowth >= minGrowth && selfieStatistic.viewsGrowth <= maxGrowth;
		}
	}
	public class SelfieLikesRatingTrigger : SelfieTrigger
	{
		public int minRating;
		public int maxRating;

		public override bool IsTriggered(string selfieId)
		{
			// The rating is computed by passing the selfie data back into GetRatingForSelfieData
			// rather than read from a field.
			int selfieLikesRating = RalmeNex.MySelfieStory2.Selfies.DataService.GetRatingForSelfieData(RalmeNex.MySelfieStory2.Selfies.DataService.GetSelfieData(selfieId));

			return selfieLikesRating >= minRating && selfieLikesRating <= maxRating;
		}
	}
	public class SelfieLevelAttemptsTrigger : SelfieTrigger
	{
		public int minAttempts;
		public int maxAttempts;

		public override bool IsTriggered(string selfieId)
		{
			// Each likes entry is one level attempt, so the list's length is the attempts count.
			int selfieLikesCount = RalmeNex.MySelfieStory2.Selfies.DataService.GetSelfieData(selfieId).likes.Count;

			return selfieLikesCount >= minAttempts && selfieLikesCount <= maxAttempts;
		}
	}
	public class SelfieHashtagsTrigger : SelfieTrigger
	{
		public int minHashtagsCount;
		public int maxHashtagsCount;

		public override bool IsTriggered(string selfieId)
		{
			// An empty hashtag list counts as zero, so a range starting at 0 matches selfies
			// without hashtags.
			int selfieHashtagsCount = RalmeNex.MySelfieStory2.Selfies.DataService.GetSelfieData(selfieId).hashtags.Count;

			return selfieHashtagsCount >= minHashtagsCount && selfieHashtagsCount <= maxHashtagsCount;
		}
	}
	public class SelfieSharesTrigger : SelfieTrigger
	{
		public int minSharesCount;
		public int maxSharesCount;

		public override bool IsTriggered(string selfieId)
		{
			int selfieSharesCount = RalmeNex.MySelfieStory2.Selfies.DataService.GetSelfieData(selfieId).shares.Count;

			return selfieSharesCount >= minSharesCount && selfieSharesCount <= maxSharesCount;
		}
	}

	public class SelfieBallExistTrigger : SelfieTrigger
	{
		public BallType ball;
		public override bool IsTriggered(string selfieId)
		{
			string levelId = RalmeNex.MySelfieStory2.Selfies.ConfigService.GetLevelIdForSelfie(selfieId);
			// The level id is wrapped in a one-item list because the level lookup takes a list of
			// levels.
			List<BallType> ballsInLevel = RalmeNex.MySelfieStory2.Levels.ConfigService.GetBallTypesInLevels(new List<string>{levelId}, true);
			return ballsInLevel.Contains(ball);
		}
	}
}
