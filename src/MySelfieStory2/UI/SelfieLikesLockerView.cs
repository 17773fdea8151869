/*
 * Shows one selfie's rating, photo and like count, taken from a view model that is created on the
 * first Show with a non-empty id and refreshed for each later one. A null or empty id hides the
 * locker instead. SetAttention and OnSelectedBtn read whichever selfie was last shown.
 */
using System;
using UnityEngine;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieLikesLockerView : RectObject
	{
		public SelfieLikesRatingView ratingView;
		public BundleSpriteView photoView;
		public SubstrateLabelView likesCountLabel;
		public Animator animationController;

		public Action<string> onSelfieSelected;

	    public SelfieLikesLockerViewModel ViewModel { get; private set; }

		public void Show(string selfieId)
		{
			if (!string.IsNullOrEmpty(selfieId))
			{
			    if (ViewModel == null)
			    {
			        ViewModel = new SelfieLikesLockerViewModel(selfieId);
			    }
			    else
			    {
			        ViewModel.Refresh(selfieId);
			    }

			    ratingView.SetRating(ViewModel.Rating);
			    photoView.Show(ViewModel.Image);
			    likesCountLabel.SetLabelText(ViewModel.LikesCount.ToString());

				gameObject.SetActive(true);
			}
			else
			{
				Hide();
			}
		}

		public void Hide()
		{
		    // Hiding puts the rating image back to the first rating sprite, index 0, before the
		    // object is deactivated.
		    ratingView.SetRating(0);
		    photoView.Hide();
			gameObject.SetActive(false);
		}

		public void SetAttention()
		{
			// The attention animation fires only while the locker is active and the shown selfie
			// has a rating of zero.
			if (gameObject.activeSelf && ViewModel.Rating == 0)
			{
				animationController.SetTrigger("Attention");
			}
		}

		public void OnSelectedBtn()
		{
			if (onSelfieSelected != null)
			{
				onSelfieSelected(ViewModel.Id);
			}
		}
	}
}
