/*
 * Keeps the list of published photo ids for a timeline. The list is filled from DataService when
 * the object is built and grows as photo-added notifications arrive after SubscribeForUpdates.
 * Dispose removes the same handler.
 */
using System;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class TimelinePhotosViewModel : TimelineViewModel
    {
        #region constructors

        public TimelinePhotosViewModel()
        {
            PublishedPhotoIds = DataService.GetPhotoContentIds();
        }

        #endregion

        #region interface implementation

        public override void SubscribeForUpdates()
        {
            DataService.SubscribeForPhotoContentAdded(PhotoContentAddedHandler);
        }

        public override void Dispose()
        {
            DataService.UnSubscribeForPhotoContentAdded(PhotoContentAddedHandler);
        }

        #endregion

        #region methods

        protected void PhotoContentAddedHandler(TimelineData.PhotoData photo)
        {
            // An id that is already listed is ignored, so onItemAdded fires at most once per id.
            if (!PublishedPhotoIds.Contains(photo.contentId))
            {
                PublishedPhotoIds.Add(photo.contentId);
                if (onItemAdded != null)
                {
                    onItemAdded(photo.contentId);
                }
            }
        }

        #endregion
    }
}
