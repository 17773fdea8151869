/*
 * Runs the four-step intro tutorial screen, pushed on the navigation stack. On appearance the
 * first texts are shown, the panel fades in, and the next button appears after a delay. Each press
 * of the next button advances tutorialState and starts a coroutine that fades texts or highlight
 * groups, keeping the button hidden until the animation ends. The last step fades everything out
 * and pops the view. On disappearance, coroutines stop, the finish callback runs once and the
 * copied objects are destroyed.
 */
using UnityEngine;
using RalmeNex.UI;
using RalmeNex.Localization;
using TMPro;
using System;
using UnityEngine.UI;
using System.Collections;

namespace RalmeNex.MySelfieStory2.UI
{
    public class TutorialIntroViewController : UIViewController
    {
        public TextMeshProUGUI descriptionText;
        public TextMeshProUGUI nextBtnLabel;
        public TextMeshProUGUI followersDescription;
        public TextMeshProUGUI followersGrowthDescription;
        public GameObject nextButton;
        public GameObject followersTopLabel;
        public GameObject followersGrowthTopLabel;
        public CanvasGroup panelGroup;
        public CanvasGroup followersHighlight;
        public CanvasGroup followersGrowthHighlight;
        public RectTransform avatarParent;
        public Image highlightsBackground;
        /// <summary>
        /// Duration in unscaled seconds of every fade in this controller, not only text swaps.
        /// </summary>
        public float swapTextTime = 0.5f;
        /// <summary>
        /// Unscaled seconds before the next button first appears.
        /// </summary>
        public float showNextButtonTime = 1f;
        /// <summary>
        /// Unscaled seconds between a highlight finishing its fade and the next button reappearing.
        /// </summary>
        public float pauseBetweenHighlights = 1f;

        private Action finishCallback;
        private GameObject avatarViewGo;
        private GameObject followersLabelGo;
        private GameObject followersGrowthLabelGo;
        private Color initialDescriptionColor;
        /// <summary>
        /// OnNextButton moves this from Step1 to Step4. The Step4 branch ends the tutorial without
        /// advancing further.
        /// </summary>
        private StepState tutorialState;
        private enum StepState
        {
            Step1,
            Step2,
            Step3,
            Step4
        }

        /// <summary>
        /// The avatar is copied under avatarParent rather than moved, so the original view stays
        /// where it is; the copy, like the follower label copies, is destroyed when this view
        /// disappears.
        /// </summary>
        public void InitWithCloseCallback(GameObject avatarView, Action callback)
        {
            finishCallback = callback;
            avatarViewGo = Instantiate(avatarView, avatarParent, true);
            tutorialState = StepState.Step1;
            NavigationController.Push(this);
        }

        public override void ViewWillAppear()
        {
            nextButton.SetActive(false);
            // Captured before any fade runs, so SwapDescriptionState can restore the original
            // opaque colour after fading to alpha 0.
            initialDescriptionColor = descriptionText.color;
            descriptionText.text = LocalizationManager.GetTranslation("UITutorial_Step0_1_Description");
            nextBtnLabel.text = LocalizationManager.GetTranslation("UITutorial_Step0_1_NextBtnLabel");
            base.ViewWillAppear();
        }
        
        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // These run in parallel: the panel fades to alpha 1 over swapTextTime while the button
            // waits showNextButtonTime.
            StartCoroutine(FadeCanvasGroup(panelGroup, 1));
            StartCoroutine(ShowNextButton());
        }

        public override void ViewDidDisappear()
        {
            // Stopping coroutines first keeps running fades from touching the copies destroyed
            // below.
            StopAllCoroutines();
            base.ViewDidDisappear();
            // Clearing the callback after calling it means it runs at most once, even if the view
            // disappears again.
            if (finishCallback != null)
            {
                finishCallback();
                finishCallback = null;
            }
            Destroy(avatarViewGo);
            Destroy(followersLabelGo);
            Destroy(followersGrowthLabelGo);
        }

        /// <summary>
        /// Back does nothing here. The only exit is HideAll, which calls base.Back directly.
        /// </summary>
        public override void Back()
        {
            //disable back
        }

        public void OnNextButton()
        {
            // State advances as soon as a step's coroutine starts. Each coroutine hides the button
            // until its animation ends, so a step cannot be pressed again mid-animation.
            switch (tutorialState)
            {
                case StepState.Step1:
                    string descr2 = LocalizationManager.GetTranslation("UITutorial_Step0_2_Description");
                    string btnLabel2 = LocalizationManager.GetTranslation("UITutorial_Step0_2_NextBtnLabel");
                    StartCoroutine(SwapDescriptionState(descr2, btnLabel2));
                    tutorialState = StepState.Step2;
                    break;
                case StepState.Step2:
                    StartCoroutine(ShowStep3());
                    tutorialState = StepState.Step3;
                    break;
                case StepState.Step3:
                    StartCoroutine(ShowStep4());
                    tutorialState = StepState.Step4;
                    break;
                case StepState.Step4:
                    // The state stays Step4. The button that HideAll hides is what stops this
                    // branch from starting again.
                    StartCoroutine(HideAll());
                    break;
            }
        }

        private IEnumerator ShowNextButton()
        {
            yield return new WaitForSecondsRealtime(showNextButtonTime);
            nextButton.gameObject.SetActive(true);
        }
        
        private IEnumerator SwapDescriptionState(string descrText, string btnLabel)
        {
            nextButton.gameObject.SetActive(false);
            // Fades to the same colour at alpha 0, swaps the texts while invisible, then fades
            // back to the captured colour.
            yield return FadeDescription(new Color(initialDescriptionColor.r, initialDescriptionColor.g, initialDescriptionColor.b, 0));
            descriptionText.text = descrText;
            nextBtnLabel.text = btnLabel;
            yield return FadeDescription(initialDescriptionColor);
            nextButton.gameObject.SetActive(true);
        }

        private IEnumerator ShowStep3()
        {
            //create copy of label
            followersLabelGo = Instantiate(followersTopLabel, followersHighlight.transform, true);
            
            //change label & action-item texts
            followersDescription.text = LocalizationManager.GetTranslation("UITutorial_Step0_3_Description");
            nextBtnLabel.text = LocalizationManager.GetTranslation("UITutorial_Step0_3_NextBtnLabel");
            nextButton.gameObject.SetActive(false);
            // This background fade runs on its own coroutine alongside the panel fade-out. It
            // keeps the current RGB and targets alpha 0.2.
            StartCoroutine(FadeHighlightsBg(new Color(highlightsBackground.color.r, highlightsBackground.color.g, highlightsBackground.color.b, 0.2f)));
            
            //fade out buttons, fade in followers highlight
            yield return FadeCanvasGroup(panelGroup, 0);
            // Starts only after the panel has faded out, so the two fades run one after another.
            yield return FadeCanvasGroup(followersHighlight, 1);
            yield return new WaitForSecondsRealtime(pauseBetweenHighlights);
            nextButton.gameObject.SetActive(true);
        }

        private IEnumerator ShowStep4()
        {
            //create copy of label
            followersGrowthLabelGo = Instantiate(followersGrowthTopLabel, followersGrowthHighlight.transform, true);
            
            //change label & action-item texts
            followersGrowthDescription.text = LocalizationManager.GetTranslation("UITutorial_Step0_4_Description");
            nextBtnLabel.text = LocalizationManager.GetTranslation("UITutorial_Step0_4_NextBtnLabel");
            nextButton.gameObject.SetActive(false);
            
            //fade out followers highlight, fade in followers growth highlight
            StartCoroutine(FadeCanvasGroup(followersHighlight, 0.5f));
            yield return FadeCanvasGroup(followersGrowthHighlight, 1);
            yield return new WaitForSecondsRealtime(pauseBetweenHighlights);
            nextButton.gameObject.SetActive(true);
        }

        private IEnumerator HideAll()
        {
            nextButton.gameObject.SetActive(false);
            // The background and the followers highlight fade in parallel. Only the growth
            // highlight fade is awaited before leaving.
            StartCoroutine(FadeHighlightsBg(new Color(highlightsBackground.color.r, highlightsBackground.color.g, highlightsBackground.color.b, 0)));
            StartCoroutine(FadeCanvasGroup(followersHighlight, 0));
            yield return FadeCanvasGroup(followersGrowthHighlight, 0);
            // Calls the base Back, since this class's own Back override is empty, to pop the view
            // through the navigation base.
            base.Back();
        }

        IEnumerator FadeDescription(Color targetColor)
        {
            // Lerps from the colour held at start toward the target by timer/swapTextTime, clamped
            // to 0..1. With swapTextTime 0.5 and timer 0.25, it is halfway. The exit check follows
            // the assignment, so the last frame writes the exact target.
            var initialColor = descriptionText.color;
            float timer = 0;
            while (true)
            {
                descriptionText.color = Color.Lerp(initialColor, targetColor, Mathf.Clamp01(timer/swapTextTime));
                if (timer > swapTextTime)
                {
                    yield break;
                }
                yield return null;
                // Unscaled time keeps fades running while Time.timeScale is 0.
                timer += Time.unscaledDeltaTime;
            }
        }

        IEnumerator FadeHighlightsBg(Color targetColor)
        {
            var initialColor = highlightsBackground.color;
            float timer = 0;
            while (true)
            {
                highlightsBackground.color = Color.Lerp(initialColor, targetColor, Mathf.Clamp01(timer/swapTextTime));
                if (timer > swapTextTime)
                {
                    yield break;
                }
                yield return null;
                timer += Time.unscaledDeltaTime;
            }
        }
        
        IEnumerator FadeCanvasGroup(CanvasGroup fadeGroup, float targetAlpha)
        {
            // The starting alpha is read when the coroutine begins, so a fade started over another
            // one continues from the current value.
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
