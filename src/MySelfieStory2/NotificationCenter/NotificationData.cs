/*
 * A serializable record of a notification, holding an activation time as a long plus content type
 * and content ids.
 */
using System;
using UnityEngine;
using RalmeNex.MySelfieStory2.Analytics;

namespace RalmeNex.MySelfieStory2.NotificationCenter
{
	public enum ContentTypeId
	{
		HashtagPack = 0,
		TrendHashtags = 1,
		Author = 2,
		TrendAuthor = 3,
		BestPhoto = 4,
		PhotoOfYou = 5
	}

	[Serializable]
	public struct NotificationData
	{
		public long activationTime;
		/// <summary>
		/// Stored as an int rather than ContentTypeId; the enum's explicit numbers give the
		/// mapping.
		/// </summary>
		public int contentTypeId;
		public int contentId;
	}
}
