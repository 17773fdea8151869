using System.Collections;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	/// <summary>
	/// Frame that shows one pop-up notification at a time and hides it again after a delay.
	/// </summary>
	public class PopUpContainerView : MonoBehaviour
	{
		public float showTime = 3f;

		private PopUpNotificationView currentView;

		public bool IsActive { get; private set; }

		/// <summary>
		/// A pop-up shown while another is up replaces it and restarts the delay.
		/// </summary>
		public void Show(PopUpNotificationView view)
		{
			StopAllCoroutines();
			if (currentView != null && currentView != view)
			{
				currentView.gameObject.SetActive(false);
			}

			currentView = view;
			IsActive = true;
			gameObject.SetActive(true);
			currentView.gameObject.SetActive(true);
			StartCoroutine(HideProgress());
		}

		private IEnumerator HideProgress()
		{
			float timer = 0f;
			while (timer < showTime)
			{
				yield return null;
				// Unscaled, so pop-ups also go away while the game is paused.
				timer += Time.unscaledDeltaTime;
			}

			currentView.gameObject.SetActive(false);
			currentView = null;
			IsActive = false;
			gameObject.SetActive(false);
		}
	}
}
