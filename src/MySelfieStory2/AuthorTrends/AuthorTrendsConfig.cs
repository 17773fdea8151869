/*
 * Serializable list of trend entries, each linking a trend id to an author, an overriding fame and
 * a duration in minutes.
 */
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.RemoteConfig;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
	[Serializable]
	public class AuthorTrendsConfig
	{
		[Serializable]
		public class AuthorTrendConfig
		{
			public int trendId;
			public AuthorId authorId;
			public AuthorFame ovverideFame;
			public int durationMinutes;
		}

		public List<AuthorTrendConfig> trends;
	}
}
