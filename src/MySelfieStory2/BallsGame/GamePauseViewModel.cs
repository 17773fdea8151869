/*
 * Exposes pause-screen values that are read live from the Game passed to the most recent Refresh.
 * Every property dereferences Game, so Refresh must run before any property is read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
	public class GamePauseViewModel
	{
		public GamePauseViewModel(){}

		public Game Game { get; private set; }

		/// <summary>
		/// The target shown here is always the bronze like threshold of the level.
		/// </summary>
		public int TargetScore { get { return Game.LevelConfig.LevelLikes.bronzeLikeScore; } }
		public string TargetScoreText { get { return string.Format (Localization.LocalizationManager.GetTranslation ("Game_Pause_TargetLikes_Format"), Game.Progress.Score, TargetScore); } }
		public float RatingProgress { get { return Game.Progress.RatingProgress; } }
		public List<LevelTask> Tasks { get { return Game.Progress.Tasks; } }

		public virtual void Refresh (Game game)
		{
			Game = game;
		}
	}
}
