/*
 * Timeline view model for photos of you. It seeds PublishedPhotoIds with the content ids
 * DataService already has. Each newly reported content id is appended once and raises onItemAdded.
 * SubscribeForUpdates and Dispose must be paired to attach and detach the handler.
 */
using RalmeNex.MySelfieStory2.Wallet;
using System;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class TimelinePhotosOfYouViewModel : TimelineViewModel
    {
        public TimelinePhotosOfYouViewModel()
        {
            PublishedPhotoIds = DataService.GetPhotoOfYouContentIds();
        }

        public override void SubscribeForUpdates()
        {
            DataService.SubscribeForPhotoOfYouContentAdded(PhotoContentAddedHandler);
        }

        public override void Dispose()
        {
            DataService.UnSubscribeForPhotoOfYouContentAdded(PhotoContentAddedHandler);
        }

        protected void PhotoContentAddedHandler(TimelineData.PhotoData photo)
        {
            // The Contains check keeps the list free of duplicates, and onItemAdded fires only for
            // ids not seen before.
            if (!PublishedPhotoIds.Contains(photo.contentId))
            {
                PublishedPhotoIds.Add(photo.contentId);
                if (onItemAdded != null)
                {
                    onItemAdded.Invoke(photo.contentId);
                }
            }
        }
    }
}
