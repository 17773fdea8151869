/*
 * Loads the comments of one selfie from DataService into a list of SelfieCommentViewModel, one per
 * comment, in the order DataService returns them. After SubscribeForUpdates, comment notifications
 * for this selfie that have holdded set are appended to the list and reported through
 * onCommentAdded. Dispose removes the handler, empties the list and clears SelfieId, so it should
 * pair with SubscribeForUpdates.
 */
using RalmeNex.MySelfieStory2.CommentsAuthors;
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieDetailsCommentsViewModel
	{
		public SelfieDetailsCommentsViewModel(string selfieId)
		{
			Refresh(selfieId);
		}
		
		public void Refresh(string selfieId)
		{
			SelfieId = selfieId;
			// A new list is created on each Refresh instead of clearing the old one, so a caller
			// still holding the previous list keeps its old contents.
			Comments = new List<SelfieCommentViewModel>();
			var commentsData = DataService.GetCommentsForSelfieData(DataService.GetSelfieData(selfieId));
			foreach (var comment in commentsData)
			{
				Comments.Add(new SelfieCommentViewModel(comment.commentId, (AuthorId)comment.authorId, SelfieId));
			}
		}
		
		public string SelfieId{get; private set;}
		public List<SelfieCommentViewModel> Comments {get; private set;}
		
		public Action<SelfieCommentViewModel> onCommentAdded;
		
		public void SubscribeForUpdates()
		{
			DataService.SubscribeForCommentAddedOrUnholded(OnCommentsAddedHandler);
		}
		
		public void Dispose()
		{
			DataService.UnsubscribeForCommentAddedOrUnholded(OnCommentsAddedHandler);
			Comments.Clear();
			SelfieId = null;
		}
		
		public void UnholdComments()
		{
			DataService.UnholdComments(SelfieId);
		}
		
		private void OnCommentsAddedHandler(SelfieData.SelfieCommentData commentData, SelfieData selfieData)
		{
			// Notifications for other selfies, and notifications whose holdded flag is false, are
			// ignored.
			if (selfieData.id == SelfieId && commentData.holdded)
			{
				var commentVM = new SelfieCommentViewModel(commentData.commentId, (AuthorId)commentData.authorId, SelfieId);
				Comments.Add(commentVM);
				if (onCommentAdded != null)
					onCommentAdded(commentVM);
			}
		}
	}
}
