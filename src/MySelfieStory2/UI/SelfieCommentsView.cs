using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Puts the selfie's comments as cells into the details scroll view and appends each comment
	/// posted while shown, reporting it with its cell.
	/// </summary>
	public class SelfieCommentsView : MonoBehaviour
	{
		public Action<SelfieCommentViewModel, TableScrollView.Cell> onAddedComment;

		public TableScrollView scrollView;
		public SelfieCommentView commentViewPrefab;

		private SelfieDetailsCommentsViewModel ViewModel { get; set; }

		private List<TableScrollView.Cell> cells = new List<TableScrollView.Cell>();

		/// <summary>
		/// The cells of the previous selfie are removed first, so each show lists one selfie.
		/// </summary>
		public void Show(SelfieDetailsCommentsViewModel viewModel)
		{
			if (ViewModel != null)
			{
				ViewModel.onCommentAdded -= OnCommentAddedHandler;
			}
			scrollView.RemoveCells(cells);
			cells.Clear();

			ViewModel = viewModel;
			cells.AddRange(scrollView.AddDataList(ViewModel.Comments, commentViewPrefab));
			ViewModel.onCommentAdded += OnCommentAddedHandler;
		}

		private void OnCommentAddedHandler(SelfieCommentViewModel comment)
		{
			var cell = scrollView.AddData(comment, commentViewPrefab);
			cells.Add(cell);

			if (onAddedComment != null)
			{
				onAddedComment(comment, cell);
			}
		}
	}
}
