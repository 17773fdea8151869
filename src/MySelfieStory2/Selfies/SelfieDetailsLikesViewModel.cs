/*
 * Builds a one-time snapshot of the like tiers for a selfie's level. For each of bronze, silver
 * and gold it records the target like score, the attraction rate, the award and whether the tier
 * is reached. It also copies the boosters the level allows. Nothing here subscribes to updates, so
 * a new instance is needed to see changes.
 */
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.MySelfieStory2.Utils;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieDetailsLikesViewModel
	{
		public class LikeDescription
		{
			/// <summary>
			/// The private parameterless constructor means instances can only be created with all
			/// four values.
			/// </summary>
			private LikeDescription() {}
			public LikeDescription(int targetLikeCount, float attractionRate, WalletMoney award, bool isCompleted)
			{
				TargetLikeCount = targetLikeCount;
				AttractionRate = attractionRate;
				Award = award;
				IsCompleted = isCompleted;
			}
			
			public int TargetLikeCount{get; private set;}
			public float AttractionRate{get; private set;}
			public WalletMoney Award{get; private set;}
			public bool IsCompleted{get; private set;}
			public string AttractionRateText => ValueFormat.AttractionRate(AttractionRate);
		}
		
		public SelfieDetailsLikesViewModel(string selfieId)
		{
			SelfieId = selfieId;
			var levelConfig = Levels.ConfigService.GetConfig(ConfigService.GetLevelIdForSelfie(SelfieId));
			var rating = DataService.GetRatingForSelfieData(DataService.GetSelfieData(SelfieId));
			var attractionRate = ConfigService.GetLikeAttractionForSelfie(SelfieId);
			
			// Tier n counts as completed when the stored rating is at least n, and GetAward is
			// called with the same n. For example, a rating of 2 marks bronze and silver as
			// completed but not gold.
			BronzeLike = new LikeDescription(levelConfig.LevelLikes.bronzeLikeScore, attractionRate.bronzeRatingRate, levelConfig.GetAward(1), rating >= 1);
			SilverLike = new LikeDescription(levelConfig.LevelLikes.silverLikeScore, attractionRate.silverRatingRate, levelConfig.GetAward(2), rating >= 2);
			GoldLike = new LikeDescription(levelConfig.LevelLikes.goldLikeScore, attractionRate.goldRatingRate, levelConfig.GetAward(3), rating >= 3);
			
			// The boosters are copied into a list owned by this instance instead of keeping the
			// config's collection.
			Boosters = new List<BallType>();
			foreach (var booster in levelConfig.AvailableBoosters)
			{
				Boosters.Add(booster);
			}
		}
		
		public string SelfieId{get; private set;}
		public LikeDescription BronzeLike{get; private set;}
		public LikeDescription SilverLike{get; private set;}
		public LikeDescription GoldLike{get; private set;}
		public List<BallType> Boosters{get; private set;}
	}
}
