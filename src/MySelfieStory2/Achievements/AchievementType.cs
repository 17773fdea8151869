/*
 * Defines the three states an achievement can be in and the nine achievement kinds.
 */
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.FollowerBoosters;
using RalmeNex.MySelfieStory2.Wallet;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Achievements
{
	public enum AchievementState
	{
		Active,
		Completed,
		Finished
	}

	/// <summary>
	/// Each member has an explicit number, so reordering the list does not change any member's
	/// integer value.
	/// </summary>
	public enum AchievementType
	{
		GoldenLikes = 0,
		Followers = 1,
		BestPhoto = 2,
		Comments = 3,
		Hashtags = 4,
		Promotions = 5,
		SocialNetwork = 6,
		Booster10X = 7,
		Trends = 8
	}
}
