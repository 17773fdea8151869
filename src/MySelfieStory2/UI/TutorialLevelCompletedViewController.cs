/*
 * Shows the level-completed tutorial overlay. InitWithCloseCallback sets the texts, disables back
 * and pushes the view. On appearance, copies of the followers count, followers growth and coin
 * balance labels go under the highlights group, which fades in; after a delay the next button
 * shows and back is enabled. ViewWillDisappear starts the fade-out. ViewDidDisappear stops
 * coroutines, destroys the copies and runs the finish callback once.
 */
using UnityEngine;
using RalmeNex.UI;
using RalmeNex.Localization;
using System;
using TMPro;
using System.Collections;
using RalmeNex.MySelfieStory2.UI;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TutorialLevelCompletedViewController : UIViewController
    {
        public GameObject nextButton;
        public GameObject coinBalanceLabel;
        public TextMeshProUGUI followersCountTopLabel;
        public TextMeshProUGUI followersGrowthTopLabel;
        public TextMeshProUGUI nextBtnLabel;
        public TextMeshProUGUI description;
        public CanvasGroup highlights;
        public float swapTextTime = 0.5f;
        public float showNextButtonTime = 1f;

        private Action finishCallback;
        private GameObject coinBalanceLabelGo;
        private TextMeshProUGUI followersCountLbl;
        private TextMeshProUGUI followersGrowthLbl;
        /// <summary>
        /// False until ShowElements finishes, so Back is ignored while the overlay animates in.
        /// </summary>
        private bool backEnabled;
        
        public void InitWithCloseCallback(Action callback)
        {
            finishCallback = callback;
            description.text = LocalizationManager.GetTranslation("UITutorial_Step4_Description");
            nextBtnLabel.text = LocalizationManager.GetTranslation("UITutorial_Step4_NextBtnLabel");
            backEnabled = false;
            NavigationController.Push(this);
        }
        
        public override void ViewWillAppear()
        {
            nextButton.SetActive(false);
            base.ViewWillAppear();
        }
        
        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            StartCoroutine(ShowElements());
        }
        
        public override void ViewWillDisappear()
        {
            base.ViewWillDisappear();
            // ViewDidDisappear stops all coroutines, so this fade may be cut short if the view
            // finishes disappearing first.
            StartCoroutine(HideElements());
        }

        public override void ViewDidDisappear()
        {
            StopAllCoroutines();
            // These null checks cover a view that disappears before ShowElements created the
            // copies.
            if (followersCountLbl != null)
            {
                Destroy(followersCountLbl.gameObject);
            }
            if (followersGrowthLbl != null)
            {
                Destroy(followersGrowthLbl.gameObject);
            }
            Destroy(coinBalanceLabelGo);
            base.ViewDidDisappear();
            // Clearing the callback after calling it means it runs at most once.
            if (finishCallback != null)
            {
                finishCallback();
                finishCallback = null;
            }
        }

        public override void Back()
        {
            if (backEnabled)
            {
                base.Back();
            }
        }

        private IEnumerator ShowElements()
        {
            //copy labels
            followersCountLbl = Instantiate(followersCountTopLabel, highlights.transform, true);
            followersGrowthLbl = Instantiate(followersGrowthTopLabel, highlights.transform, true);
            coinBalanceLabelGo = Instantiate(coinBalanceLabel, highlights.transform, true);
            // Runs until StopAllCoroutines. Each frame it copies the live top-label texts into the
            // copies, so the copies track the originals.
            StartCoroutine(UpdateLabels());
            
            //show copied elements
            yield return FadeCanvasGroup(highlights, 1);
            // Back becomes usable only after both the fade and this delay have finished.
            yield return new WaitForSecondsRealtime(showNextButtonTime);
            nextButton.gameObject.SetActive(true);
            backEnabled = true;
        }

        private IEnumerator UpdateLabels()
        {
            while (true)
            {
                yield return null;
                // The first copy happens one frame after the coroutine starts, because the loop
                // yields before copying.
                followersCountLbl.text = followersCountTopLabel.text;
                followersGrowthLbl.text = followersGrowthTopLabel.text;
            }
        }

        private IEnumerator HideElements()
        {
            nextButton.gameObject.SetActive(false);
            yield return FadeCanvasGroup(highlights, 0);
        }
        
        /// <summary>
        /// Clamped lerp over swapTextTime unscaled seconds. From alpha 0 to 1 with swapTextTime
        /// 0.5, a timer of 0.2 gives alpha 0.4. The exit check follows the assignment, so the last
        /// frame writes the exact target.
        /// </summary>
        IEnumerator FadeCanvasGroup(CanvasGroup fadeGroup, float targetAlpha)
        {
            var initialAlpha = fadeGroup.alpha;
            float timer = 0;
            while (true)
            {
                fadeGroup.alpha = Mathf.Lerp(initialAlpha, targetAlpha, Mathf.Clamp01(timer/swapTextTime));
                if (timer > swapTextTime)
                {
                    yield break;
                }
                yield return null;
                timer += Time.unscaledDeltaTime;
            }
        }
    }
}
