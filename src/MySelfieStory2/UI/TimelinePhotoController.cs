/*
 * Gives the base timeline a photos view model, created and subscribed for updates the first time
 * ViewModel is read.
 */
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.UI;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TimelinePhotoController : TimelineController
    {
        private TimelinePhotosViewModel viewModel;
        
        protected override TimelineViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new TimelinePhotosViewModel();
                    viewModel.SubscribeForUpdates();
                }
                return viewModel;
            }
        }

    }
}
