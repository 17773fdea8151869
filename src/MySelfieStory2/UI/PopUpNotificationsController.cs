/*
 * Turns added notifications into pop-up view models chosen by content type and shows them one at a
 * time. Each frame, while the container pop-up is not showing, the loop dequeues the next model,
 * shows it in the view for its content type, puts that view in the container and plays the appear
 * sound. IsActive starts and stops this loop, and notifications still queue while it is off.
 */
using System.Collections;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.NotificationCenter;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	public class PopUpNotificationsController : MonoBehaviour
	{
		public AudioSource audioSource;
		public AudioClip appearSFX;
		public List<PopUpNotificationView> notificationViews;
		public PopUpContainerView popUpView;
		private bool isActive;

		private Queue<PopUpNotificationViewModel> notificationQueue 
			= new Queue<PopUpNotificationViewModel>();
		
		public bool IsActive
		{
			get { return isActive; }
			set
			{
				// Acts only on a change, so setting true twice never starts two loops.
				if (isActive != value)
				{
					isActive = value;
					if (isActive)
					{
						StartCoroutine("UpdateQueue");
					}
					else
					{
						StopAllCoroutines();
					}
				}
			}
		}

		private void Start()
		{
			IsActive = true;
			DataService.SubscribeForNotificationAdded(GotNotificationHandler);
		}

		private void GotNotificationHandler(NotificationData data)
		{
			// Content types without a case are dropped without a pop-up.
			switch ((ContentTypeId) data.contentTypeId)
			{
				case ContentTypeId.HashtagPack:
					notificationQueue.Enqueue(new HashtagPackPopUpNotificationViewModel(data.contentId));
					break;
				case ContentTypeId.TrendHashtags:
					notificationQueue.Enqueue(new TrendHashtagsPopUpNotificationViewModel(data.contentId));
					break;
				case ContentTypeId.Author:
					notificationQueue.Enqueue(new AuthorPopUpNotificationViewModel(data.contentId));
					break;
				case ContentTypeId.TrendAuthor:
					notificationQueue.Enqueue(new TrendAuthorPopUpNotificationViewModel(data.contentId));
					break;
				case ContentTypeId.BestPhoto:
					notificationQueue.Enqueue(new BestPhotoPopUpNotificationViewModel(data.contentId));
					break;
				case ContentTypeId.PhotoOfYou:
					notificationQueue.Enqueue(new PhotoOfYouPopUpNotificationViewModel(data.contentId));
					break;
				default:
					break;
			}
		}

		private IEnumerator UpdateQueue()
		{
			while (true)
			{
				// Waits a frame first, so a notification added during Start shows no earlier than
				// the next frame.
				yield return null;
				if (!popUpView.IsActive && notificationQueue.Count > 0)
				{
					PopUpNotificationViewModel viewModel = notificationQueue.Dequeue();
					// The list is indexed by the content type's int value, so its order must match
					// those values.
					PopUpNotificationView view = notificationViews[(int) viewModel.ContentType];
					view.Show(viewModel);
					popUpView.Show(view);
					audioSource.PlayOneShot(appearSFX);
				}
			}
		}
	}
}
