/*
 * A timeline of photos of the player that counts items added while the panel is hidden and shows
 * that count on a badge. Awake hooks the cell events and subscribes to the view model's added-item
 * event for the whole lifetime, which creates the view model early. Showing the panel resets the
 * count to zero.
 */
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TimelinePhotoOfYouController : TimelineController
    {
        public NotificationBadgeView badgeView;
        private int newContentCount;
        
        public int NewContentCount
        {
            get { return newContentCount; }
            private set
            {
                // The badge redraws only when the count actually changes, so setting zero twice
                // does nothing.
                if (newContentCount != value)
                {
                    newContentCount = value;
                    badgeView.UpdateView(newContentCount);
                }
            }
        }
        
        private TimelinePhotosOfYouViewModel viewModel;
        
        protected override TimelineViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new TimelinePhotosOfYouViewModel();
                    viewModel.SubscribeForUpdates();
                }
                return viewModel;
            }
        }

        private void Awake()
        {
            SubscribeForCells();
            ViewModel.onItemAdded += OnPhotoOfYouAddedHandler;
        }

        public override void SetActive(bool activate)
        {
            // The same-value check is repeated here, so a redundant show does not clear the badge.
            if (isActive == activate)
            {
                return;
            }
            if (activate)
            {
                NewContentCount = 0;
            }
            base.SetActive(activate);
        }

        private void OnPhotoOfYouAddedHandler(string photoId)
        {
            // While active, the base handler adds a cell instead, so only items added while hidden
            // are counted.
            if (!isActive)
            {
                NewContentCount++;
            }
        }
    }
}
