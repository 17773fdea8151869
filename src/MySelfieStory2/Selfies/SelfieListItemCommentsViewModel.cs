/*
 * Summarizes the comments of one selfie for a list entry: the count, the last comment and a "see
 * all" text. Refresh reads the comments from the data service. After SubscribeForUpdates, new
 * comments for this selfie bump the count, replace LastComment and raise onCommentsUpdated, which
 * Refresh itself never raises.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieListItemCommentsViewModel {
		#region Properties
		public string SelfieId { get ; private set; }

		public int CommentsCount { get; private set; }

		public SelfieCommentViewModel LastComment { get; private set; }

		#region TEXT Properties
		public string DescriptionText {
			get {
				// With 0 or 1 comments there is no "see all" line. For 3, the localized format
				// gets 3 and the translation of the plural term chosen for 3.
				if (CommentsCount <= 1) {
					return null;
				} else {
					string format = LocalizationManager.GetTranslation ("Selfie_Comments_SeeAll_Format");
					string wordKey = Terms.Comments_Plural (CommentsCount);
					string word = LocalizationManager.GetTranslation (wordKey);
					return string.Format (format, CommentsCount, word);
				}
			}
		}
		#endregion

		public System.Action<SelfieListItemCommentsViewModel> onCommentsUpdated;
		#endregion

		#region Constructor
		public SelfieListItemCommentsViewModel (string selfieId) {
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			this.SelfieId = selfieId;
			List<SelfieData.SelfieCommentData> comments = DataService.GetCommentsForSelfieData (DataService.GetSelfieData (selfieId));

			CommentsCount = comments.Count;
			if (CommentsCount > 0) {
				// The last element of the list is taken as the latest comment.
				SelfieData.SelfieCommentData commentData = comments [CommentsCount - 1];
				LastComment = new SelfieCommentViewModel (commentData.commentId, (CommentsAuthors.AuthorId)commentData.authorId, SelfieId);
			} else {
				LastComment = null;
			}
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			DataService.SubscribeForCommentAddedOrUnholded (OnCommentsAddedHandler);
		}
		#endregion

		#region Disposing
		public void Dispose() {
			DataService.UnsubscribeForCommentAddedOrUnholded (OnCommentsAddedHandler);
			// Clearing SelfieId stops later comment events from matching this selfie.
			this.LastComment = null;
			this.SelfieId = null;
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// A comment is counted when it is added (held), as Refresh counts held comments too; its
		/// release raises the event again and is not counted.
		/// </summary>
		private void OnCommentsAddedHandler(SelfieData.SelfieCommentData commentData, SelfieData selfieData) {
			if (selfieData.id == SelfieId && commentData.holdded == true) {
				LastComment = new SelfieCommentViewModel (commentData.commentId, (CommentsAuthors.AuthorId)commentData.authorId, SelfieId);
				CommentsCount++;

				if (onCommentsUpdated != null) {
					onCommentsUpdated.Invoke (this);
				}
			}
		}
		#endregion
	}
}
