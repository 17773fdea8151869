/*
 * Shows the view model's target selfies with its title texts. Init creates or refreshes the view
 * model and pushes the screen only when the model reports active, returning whether it did. While
 * the screen is visible, a realtime coroutine cycles an attention effect through the views. Back
 * is ignored, and selecting a selfie opens its details on the likes panel.
 */
using RalmeNex.UI;
using System.Collections;
using System.Collections.Generic;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.LikesLocker;
using UnityEngine;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class LikesLockerViewController : UIViewController
    {
        /// <summary>
        /// Null until the first Init; ViewWillAppear reads it without a check.
        /// </summary>
        public LikesLockerViewModel ViewModel { get; private set; }

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;
        public TextMeshProUGUI descriptionLabel;
        public SelfieLikesLockerView selfieViewPrefab;
        public List<Transform> selfieViewParents;
        public SelfieDetailsViewController selfieDescriptionController;
        /// <summary>
        /// Seconds between attention pulses. They are measured in real time, so Time.timeScale does
        /// not affect them.
        /// </summary>
        public float attentionInterval;

        private List<SelfieLikesLockerView> selfieViews = new List<SelfieLikesLockerView>();

        public bool Init()
        {
            if(ViewModel == null)
            {
                ViewModel = new LikesLockerViewModel();
            }
            else
            {
                ViewModel.Refresh();
            }
            if(ViewModel.IsActive)
            {
                NavigationController.Push(this);
                return true;
            }
            return false;
        }

        public override void ViewWillAppear()
        {
            titleLabel.text = ViewModel.Title;
            subtitleLabel.text = ViewModel.SubTitle;
            descriptionLabel.text = ViewModel.Description;
            // Views are reused across showings. Extra views are hidden, unhooked and destroyed
            // from the end, and missing ones are created, so the count equals TargetSelfies.Count
            // before the loop below.
            while(selfieViews.Count > ViewModel.TargetSelfies.Count)
            {
                SelfieLikesLockerView viewToRemove = selfieViews[selfieViews.Count - 1];
                viewToRemove.Hide();
                viewToRemove.onSelfieSelected -= OnSelfieSelected;
                Destroy(viewToRemove.gameObject);
                selfieViews.RemoveAt(selfieViews.Count - 1);
            }

            while(selfieViews.Count < ViewModel.TargetSelfies.Count)
            {
                // Each new view gets the parent at its own index, and views past the last parent
                // share it. With 3 parents, the fifth view (index 4) goes under parent 2.
                Transform parent = selfieViewParents[Mathf.Min(selfieViews.Count, selfieViewParents.Count - 1)];
                SelfieLikesLockerView newView = Instantiate(selfieViewPrefab, parent);
                newView.onSelfieSelected += OnSelfieSelected;
                selfieViews.Add(newView);
            }

            for(int i = 0; i < selfieViews.Count; ++i)
            {
                SelfieLikesLockerView view = selfieViews[i];
                view.Show(ViewModel.TargetSelfies[i]);
                // The parent slot is reordered, not the view: slots for liked selfies move first
                // and the rest move last. Later views move past earlier ones.
                if(view.ViewModel.LikesCount > 0)
                {
                    view.RectTransform.parent.SetAsFirstSibling();
                }
                else
                {
                    view.RectTransform.parent.SetAsLastSibling();
                }
            }

            base.ViewWillAppear();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            StartCoroutine(AttentionProgress());
        }

        public override void ViewWillDisappear()
        {
            // Stops the attention coroutine, so each showing runs only the instance started in
            // ViewDidAppear.
            StopAllCoroutines();
            base.ViewWillDisappear();
        }

        /// <summary>
        /// Left empty so the back action cannot close this screen.
        /// </summary>
        public override void Back()
        {
        }

        void OnSelfieSelected(string selfieId)
        {
            selfieDescriptionController.InitWithSelfie(selfieId, SelfieDetailsViewController.SelfiePanelState.Likes);
        }

        IEnumerator AttentionProgress()
        {
            // The index wraps by modulo: with 3 views it goes 0, 1, 2, 0. The first pulse comes
            // one interval after appearing.
            int index = 0;
            while(true)
            {
                yield return new WaitForSecondsRealtime(attentionInterval);
                if(selfieViews.Count > index)
                {
                    selfieViews[index].SetAttention();
                }
                ++index;
                index %= selfieViews.Count;
            }
        }
    }
}
