/*
 * Defines ball types and colours for the balls game. It also defines a serializable pairing of a
 * colour with a sprite, so such pairs can be stored in Unity-serialized fields.
 */
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
	public enum BallType
	{
		Default,
		Brush,
		Rainbow,
		MegaLike,
		Gift,
		Ice,
		ChristmasLight,
		StepsTaps,
		StepSeconds,
		Europe,
		Dislike,
		StoneLight,
		StoneMedium,
		StoneHard,
		Whirligig,
		Filter,
		Crop
	}

	/// <summary>
	/// Plain colours and country entries count upward from zero in declaration order, while the
	/// last three members use fixed high numbers set apart from the rest.
	/// </summary>
	public enum BallColor
	{
		Brown,
		DarkBlue,
		DarkGreen,
		Green,
		Grey,
		LightBlue,
		LightRed,
		LightViolet,
		Orange,
		Pink,
		Red,
		Turquoise,
		Vinous,
		Violet,
		White,
		Yellow,

		France,
		Russia,
		Greece,
		Spain,
		Germany,
		England,
		Nederlands,
		Italy,
		Norway,
		Czech,
		Sweden,
		Hungary,

		GreyForCrop = 997,
		AnyColor = 998,
		NOColor = 999 //#do not use
	}

	[Serializable]
	public struct BallColorSprite
	{
		public BallColor color;
		public Sprite sprite;
	}
}
