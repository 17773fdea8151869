/*
 * SetVisible fills the cell only when the data is a SelfieCommentViewModel. SetInvisible stops any
 * fade and restores full alpha, so a recycled cell never starts hidden. HideView sets alpha to 0,
 * and ShowViewWithAnimation fades from the current alpha to 1 over showTime using unscaled time.
 * Each of these first stops a running fade.
 */
using System.Collections;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.UI;
using TMPro;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Table cell for one posted comment; a bought comment is hidden while its award shows and then
	/// fades in.
	/// </summary>
	public class SelfieCommentView : TableScrollViewCell
	{
		public TextMeshProUGUI authorNameLabel;
		public TextMeshProUGUI authorFameLabel;
		public TextMeshProUGUI commentLabel;
		public TextMeshProUGUI attractionLabel;
		public BundleSpriteView avatarView;
		public CanvasGroup canvasGroup;
		public float showTime = 0.5f;

		private SelfieCommentViewModel ViewModel { get; set; }

		public override void SetVisible(object data)
		{
			ViewModel = data as SelfieCommentViewModel;
			if (ViewModel == null)
			{
				return;
			}

			authorNameLabel.text = ViewModel.AuthorName;
			authorFameLabel.text = ViewModel.AuthorFameText;
			commentLabel.text = ViewModel.CommentText;
			attractionLabel.text = ViewModel.AttractionText;
			avatarView.Show(ViewModel.Avatar);
			gameObject.SetActive(true);
		}

		public override void SetInvisible()
		{
			StopAllCoroutines();
			canvasGroup.alpha = 1f;
			avatarView.Hide();
			ViewModel = null;
			gameObject.SetActive(false);
		}

		public void HideView()
		{
			StopAllCoroutines();
			canvasGroup.alpha = 0f;
		}

		public void ShowViewWithAnimation()
		{
			StopAllCoroutines();
			StartCoroutine(ShowProgress());
		}

		private IEnumerator ShowProgress()
		{
			float timer = 0f;
			// Fading from the current alpha keeps a repeated call smooth; e.g. starting from 0
			// with showTime 0.5, alpha is 0.5 after 0.25 seconds.
			float initialAlpha = canvasGroup.alpha;
			while (true)
			{
				canvasGroup.alpha = Mathf.Lerp(initialAlpha, 1f, Mathf.Clamp01(timer / showTime));
				// The check comes after the assignment, so the last frame lands exactly on 1 even
				// when the timer overshoots showTime.
				if (timer >= showTime)
				{
					yield break;
				}
				yield return null;
				timer += Time.unscaledDeltaTime;
			}
		}
	}
}
