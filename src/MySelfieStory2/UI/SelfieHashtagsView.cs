using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// The selfie's hashtags as chips in rows; it grows with its content and reports each new size,
	/// and reports each hashtag added while shown together with its chip.
	/// </summary>
	public class SelfieHashtagsView : RectObject
	{
		public Action<HashtagId, SelfieDetailsHashtagView> onAddedHashtag;
		public Action<RectTransform> onContentViewUpdated;

		public SelfieDetailsHashtagView hashtagViewPrefab;
		public FlowLayout layout = new FlowLayout();

		private SelfieDetailsHashtagsViewModel ViewModel { get; set; }

		private List<SelfieDetailsHashtagView> views = new List<SelfieDetailsHashtagView>();

		public void Show(SelfieDetailsHashtagsViewModel viewModel)
		{
			if (ViewModel != null)
			{
				ViewModel.onHashtagAdded -= OnHashtagAddedHandler;
			}

			ViewModel = viewModel;
			UpdateViews();
			ViewModel.onHashtagAdded += OnHashtagAddedHandler;
		}

		/// <summary>
		/// Chips are reused in order; extra ones are removed from the end.
		/// </summary>
		private void UpdateViews()
		{
			while (views.Count > ViewModel.Hashtags.Count)
			{
				var view = views[views.Count - 1];
				views.Remove(view);
				Destroy(view.gameObject);
			}

			while (views.Count < ViewModel.Hashtags.Count)
			{
				var view = Instantiate(hashtagViewPrefab, RectTransform);
				view.gameObject.SetActive(true);
				views.Add(view);
			}

			var rects = new List<RectTransform>();
			for (int i = 0; i < views.Count; i++)
			{
				views[i].SetLabelText(Hashtags.ConfigService.GetHashtagTitle(ViewModel.Hashtags[i]));
				rects.Add(views[i].RectTransform);
			}

			layout.LayoutViews(RectTransform, rects);

			if (onContentViewUpdated != null)
			{
				onContentViewUpdated(RectTransform);
			}
		}

		private void OnHashtagAddedHandler(HashtagId hashtag)
		{
			UpdateViews();

			if (onAddedHashtag != null)
			{
				// The model appends the new hashtag, so its chip is the last one.
				onAddedHashtag(hashtag, views[views.Count - 1]);
			}
		}
	}
}
