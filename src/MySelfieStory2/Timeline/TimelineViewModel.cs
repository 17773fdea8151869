/*
 * Base for timeline view models. Subclasses fill PublishedPhotoIds and raise onItemAdded or
 * onItemRemoved. These are plain delegate fields that callers assign, so they are null until
 * something is assigned to them.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public abstract class TimelineViewModel
    {
        #region constructors

        protected TimelineViewModel()
        {
        }

        #endregion

        #region events

        public Action<String> onItemAdded;
        public Action<String> onItemRemoved;

        #endregion

        #region properties

        public List<string> PublishedPhotoIds { get; protected set; }

        #endregion

        #region methods

        public abstract void SubscribeForUpdates();
        public abstract void Dispose();

        #endregion
    }
}
