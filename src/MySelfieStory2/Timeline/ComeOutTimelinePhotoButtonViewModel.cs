/*
 * Decides what the "come out" timeline button shows. An empty photo slot gives Available, a next
 * photo in the scenario gives Locked, and anything else gives NotExist. PhotoId follows the id
 * found. The state is recomputed from scratch whenever a photo or photo content is added, and
 * Dispose removes both subscriptions.
 */
using System;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class ComeOutTimeLinePhotoButtonViewModel
    {
        public Action<ComeOutTimelinePhotoState> onStateChanged;

        /// <summary>
        /// Starts as NotExist, value 0.
        /// </summary>
        ComeOutTimelinePhotoState state;

        /// <summary>
        /// Available is pinned to 3, so the values are 0, 1 and 3, with nothing at 2.
        /// </summary>
        public enum ComeOutTimelinePhotoState {NotExist, Locked, Available = 3}

        public int PhotoId
        {
            get;
            private set;
        }

        public ComeOutTimelinePhotoState State
        {
            get
            {
                return state;
            }

            private set
            {
                if(value != state)
                {
                    state = value;
                    if(onStateChanged != null)
                    {
                        onStateChanged.Invoke(state);
                    }
                }
            }
        }

        public ComeOutTimeLinePhotoButtonViewModel()
        {
            // Refresh runs before the events are registered, so the first state comes from a
            // direct query rather than a notification.
            Refresh();
            RegisterEvents();
        }

        public void Dispose()
        {
            UnregisterEvents();
        }

        void RegisterEvents()
        {
            DataService.SubscribeForPhotoAdded(OnPhotoAddedHandler);
            DataService.SubscribeForPhotoContentAdded(OnPhotoAddedHandler);
        }

        void UnregisterEvents()
        {
            DataService.UnSubscribeForPhotoAdded(OnPhotoAddedHandler);
            DataService.UnSubscribeForPhotoContentAdded(OnPhotoAddedHandler);
        }

        /// <summary>
        /// Both events share this handler, and the photo data is ignored because Refresh queries
        /// everything again.
        /// </summary>
        void OnPhotoAddedHandler(TimelineData.PhotoData photoData)
        {
            Refresh();
        }

        void Refresh()
        {
            int photoId;
            // An empty slot takes priority over a locked next photo.
            if(DataService.TryGetEmptyPhotoId(out photoId))
            {
                State = ComeOutTimeLinePhotoButtonViewModel.ComeOutTimelinePhotoState.Available;
            }
            else if(ScenarioService.TryGetNextPhoto(out photoId))
            {
                State = ComeOutTimeLinePhotoButtonViewModel.ComeOutTimelinePhotoState.Locked;
            }
            else
            {
                State = ComeOutTimeLinePhotoButtonViewModel.ComeOutTimelinePhotoState.NotExist;
            }

            // PhotoId gets the out value from whichever Try call ran last, so in NotExist it holds
            // what TryGetNextPhoto wrote on failure.
            PhotoId = photoId;
        }
    }
}
