using RalmeNex.MySelfieStory2.NotificationCenter;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        /// <summary>
        /// Badge showing the count of unread notifications; Init and Terminate must come in pairs
        /// or the handler is added more than once.
        /// </summary>
        public class UnreadNotificationBadge : NotificationBadgeView
        {
            private UnreadNotificationsViewModel ViewModel { get; set; }

            public void Init()
            {
                // The view model subscribes to the data service for good, so it is made once.
                if (ViewModel == null)
                {
                    ViewModel = new UnreadNotificationsViewModel();
                }

                UpdateView(ViewModel.Count);
                ViewModel.onCountUpdated += UpdateView;
            }

            /// <summary>
            /// Safe before any Init.
            /// </summary>
            public void Terminate()
            {
                if (ViewModel != null)
                {
                    ViewModel.onCountUpdated -= UpdateView;
                }
            }
        }
    }
}
