using System;
using RalmeNex.UI;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Timeline cell for one published selfie. Grid cells show the photo, rating and performance;
	/// detailed (list) cells add likes, hashtags and the last comment. A tap reports the selfie id.
	/// </summary>
	public class TimelineItemView : TableScrollViewCell
	{
		public Action<string> onSelfieSelected;

		public bool detailed;
		public BundleSpriteView photoView;
		public SelfieLikesRatingView ratingView;
		public SelfiePerformanceView performanceView;
		public SelfieLikesCountView likesCountView;
		public TextMeshProUGUI hashtagsLabel;
		public TextMeshProUGUI commentsLabel;
		public TextMeshProUGUI lastCommentLabel;

		private string SelfieId { get; set; }
		private SelfieGridItemViewModel GridViewModel { get; set; }
		private SelfieListItemViewModel ListViewModel { get; set; }

		/// <summary>
		/// The data is the selfie id; anything else leaves the cell empty.
		/// </summary>
		public override void SetVisible(object data)
		{
			SelfieId = data as string;
			if (SelfieId == null)
			{
				return;
			}

			if (detailed)
			{
				ListViewModel = new SelfieListItemViewModel(SelfieId);
				ListViewModel.SubscribeForUpdates();
				photoView.Show(ListViewModel.Image);
				performanceView.Init(ListViewModel.Performance);
				SetRating(ListViewModel.Rating);
				SetLikesCount(ListViewModel.LikesCount);
				UpdateHashtags(ListViewModel.Hashtags);
				UpdateComments(ListViewModel.Comments);

				ListViewModel.onRatingUpdated += SetRating;
				ListViewModel.onLikesCountUpdated += SetLikesCount;
				ListViewModel.Hashtags.onHashtagsUpdated += UpdateHashtags;
				ListViewModel.Comments.onCommentsUpdated += UpdateComments;
			}
			else
			{
				GridViewModel = new SelfieGridItemViewModel(SelfieId);
				GridViewModel.SubscribeForUpdates();
				photoView.Show(GridViewModel.Image);
				performanceView.Init(GridViewModel.Performance);
				SetRating(GridViewModel.Rating);
			}

			gameObject.SetActive(true);
		}

		public override void SetInvisible()
		{
			performanceView.Terminate();
			photoView.Hide();

			if (ListViewModel != null)
			{
				ListViewModel.onRatingUpdated -= SetRating;
				ListViewModel.onLikesCountUpdated -= SetLikesCount;
				ListViewModel.Hashtags.onHashtagsUpdated -= UpdateHashtags;
				ListViewModel.Comments.onCommentsUpdated -= UpdateComments;
				ListViewModel.Dispose();
				ListViewModel = null;
			}

			if (GridViewModel != null)
			{
				GridViewModel.Dispose();
				GridViewModel = null;
			}

			SelfieId = null;
			gameObject.SetActive(false);
		}

		public void OnSelectBtn()
		{
			if (SelfieId != null && onSelfieSelected != null)
			{
				onSelfieSelected(SelfieId);
			}
		}

		private void SetRating(int rating)
		{
			ratingView.SetRating(rating);
		}

		private void SetLikesCount(int likesCount)
		{
			likesCountView.SetLikesCount(likesCount);
		}

		private void UpdateHashtags(Selfies.SelfieListItemHashtagsViewModel hashtags)
		{
			hashtagsLabel.text = string.Join(" ", hashtags.HashtagsStrings);
		}

		/// <summary>
		/// The last comment is shown in full; the see-all text is empty for a single comment.
		/// </summary>
		private void UpdateComments(Selfies.SelfieListItemCommentsViewModel comments)
		{
			commentsLabel.text = comments.DescriptionText ?? string.Empty;
			lastCommentLabel.text = comments.LastComment != null ? comments.LastComment.CommentText : string.Empty;
		}
	}
}
