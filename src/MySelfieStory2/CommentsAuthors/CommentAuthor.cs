using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
	public enum AuthorFame
	{
		JustFriend,
		WellKnown,
		Popular,
		SuperStar
	}

	/// <summary>
	/// This numbers are being used in indexes for Clips. Do not reorder!
	/// If you need more authors, please use numbers that are not reserved for other authors.
	/// Ids no larger than 255 allowed
	/// </summary>
	public enum AuthorId
	{
		/// <summary>
		/// Implicit values from 0 feed clip indexes, so append only and stay at 255 or below.
		/// </summary>
		CrazyBob,
		AmiDiamond,
		PrincessAnn,
		TomBonBon,
		GustiMahoe,
		NashGriper,
		NikkiSnook,
		Kira,
		ElGolding,
		EllaThorn,
		AmberNose,
		Lolitta,
		MariaBarbari,
		Pihanna,
		KateBerry,
		MartinBibber,
	}

	public enum AuthorGender
	{
		Male,
		Female
	}

	[Serializable]
	public struct CommentAuthorConfig
	{
		public AuthorId id;
		public AuthorFame fame;
		public AuthorGender gender;
	}
}
