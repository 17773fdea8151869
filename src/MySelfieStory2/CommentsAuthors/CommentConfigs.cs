/*
 * Picks a comment id for a selfie and author by a weighted random draw. Each pack is checked
 * against its triggers first. Comments from passing packs that are allowed for this author and
 * selfie join a pool, weighted by how often each has already been used on the selfie. Pack data
 * comes from a ScriptableObject loaded once from Resources.
 */
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.RemoteConfig;
using RalmeNex.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
	public class CommentsService {

		private const string CONFIG_ASSET_PATH = "CommentConfigs";

		private static CommentConfigs commentConfigs;

		private static CommentConfigs CommentConfigs
		{
			get {
				if (commentConfigs == null)
				{

					commentConfigs = Resources.Load<CommentConfigs>(path: CONFIG_ASSET_PATH);
				}
				return commentConfigs;
			}
		}

		public static int GetCommentIdForSelfie(string selfieId, AuthorId authorId)
		{
			List<CommentItem> validCommentsPool = new List<CommentItem>();
			SelfieData selfieData = RalmeNex.MySelfieStory2.Selfies.DataService.GetSelfieData(selfieId);
			List<int> selfieCommentsIds = new List<int>();
			foreach (var selfieComment in selfieData.comments)
			{
				selfieCommentsIds.Add(selfieComment.commentId);
			}
			foreach (var commentPack in CommentConfigs.commentPacks)
			{
				// With anyTrigger true, the loop stops at the first passing trigger (OR). With
				// anyTrigger false, it stops at the first failing one (AND). The result is
				// whatever the last evaluated trigger returned, and a pack with no triggers stays
				// valid.
				bool commentPackValid = true;
				foreach (var trigger in commentPack.triggers)
				{
					commentPackValid = trigger.IsTriggered(selfieId);
					if(commentPackValid == commentPack.anyTrigger)
					{
						break;
					}
				}
				if (commentPackValid)
				{
					foreach (var comment in commentPack.comments)
					{
						// Each Contains result is flipped by its exclude flag, which defaults to
						// true. With exclude set, an empty list lets everyone through and the
						// listed entries are barred; with exclude cleared, the list becomes an
						// allow-list.
						if ((comment.authors.Contains(authorId) != comment.excludeAuthors) && (comment.selfies.Contains(selfieId) != comment.excludeSelfies))
						{
							var dublicatesCount = selfieCommentsIds.FindAll(x => x == comment.id).Count;
						    // Weight is ceil(weight * ratio^copies), so weight 10, ratio 0.5 and
						    // two copies gives ceil(2.5) = 3. A ratio below 1 makes repeats rarer.
						    var randomWeight = Mathf.CeilToInt(Mathf.Pow(commentPack.dublicatesWeightRatio, dublicatesCount) * commentPack.weight);
							validCommentsPool.Add(new CommentItem(comment.id, randomWeight));
						}
					}
				}
			}
			
			return RandomWeight.Random(validCommentsPool).id;
		}



		private struct CommentItem : RandomWeight.WeightValue
		{
			public int id;
			public int weight;

			public CommentItem(int id, int weight)
			{
				this.id = id;
				this.weight = weight;
			}
			public int RandomWeight
			{
				get
				{
					return weight;
				}
			}
		}



	}

	[Serializable]
	public class CommentConfigs : ScriptableObject
	{


		[Serializable]
		public class CommentPackConfig
		{
			public int weight;
			public float dublicatesWeightRatio;
			public List<SelfieTrigger> triggers;
			public bool anyTrigger;
			public List<CommentConfig> comments;
		}

		[Serializable]
		public class CommentConfig
		{
			public int id;
			public List<AuthorId> authors;
			public List<string> selfies;
			public bool excludeAuthors = true;
			public bool excludeSelfies = true;
		}

		public List<CommentPackConfig> commentPacks;
	}
}
