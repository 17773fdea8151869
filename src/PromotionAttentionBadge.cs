using RalmeNex.MySelfieStory2.Promotions;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        /// <summary>
        /// Mark on the promotions button, shown while buying a promotion would help to reach the
        /// next timeline photo; Init and Terminate must come in pairs.
        /// </summary>
        public class PromotionAttentionBadge : MonoBehaviour
        {
            public GameObject attentionView;

            private PromotionsAttentionViewModel ViewModel { get; set; }

            /// <summary>
            /// The view model keeps snapshots of the promotion time and growth, so a later Init
            /// refreshes them.
            /// </summary>
            public void Init()
            {
                if (ViewModel == null)
                {
                    ViewModel = new PromotionsAttentionViewModel();
                }
                else
                {
                    ViewModel.Refresh();
                }

                UpdateView(ViewModel.Attention);
                ViewModel.onAttentionStateUpdated += UpdateView;
                ViewModel.SubscribeForUpdates();
            }

            /// <summary>
            /// Safe before any Init.
            /// </summary>
            public void Terminate()
            {
                if (ViewModel != null)
                {
                    ViewModel.UnsubscribeFromUpdates();
                    ViewModel.onAttentionStateUpdated -= UpdateView;
                }
            }

            private void UpdateView(bool attention)
            {
                attentionView.SetActive(attention);
            }
        }
    }
}
