using UnityEngine;

namespace RalmeNex.UI
{
    /// <summary>
    /// Base of every screen. NavigationController shows and hides screens through ShowView and
    /// HideView, which call the appear and disappear callbacks once per change of state.
    /// </summary>
    public class UIViewController : RectObject
    {
        public AudioSource audioSource;
        public AudioClip disappearSFX;

        private ViewControllerState state = ViewControllerState.Hidden;

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewDidAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        public virtual void ViewDidDisappear()
        {
        }

        /// <summary>
        /// Leaves this screen; the screens it covered are shown again.
        /// </summary>
        public virtual void Back()
        {
            NavigationController.Pop(this);
        }

        /// <summary>
        /// Does nothing while the screen is shown or showing.
        /// </summary>
        public void ShowView()
        {
            if (state == ViewControllerState.Showing || state == ViewControllerState.Shown)
            {
                return;
            }

            // A screen kept inactive in the scene is turned on, so its callbacks can start
            // coroutines.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            state = ViewControllerState.Showing;
            ViewWillAppear();
            // The callback may have hidden the screen again.
            if (state != ViewControllerState.Showing)
            {
                return;
            }
            state = ViewControllerState.Shown;
            ViewDidAppear();
        }

        /// <summary>
        /// Does nothing while the screen is hidden or hiding. The object stays active: hiding is a
        /// state, so the disappear sound still plays.
        /// </summary>
        public void HideView()
        {
            if (state == ViewControllerState.Hiding || state == ViewControllerState.Hidden)
            {
                return;
            }

            state = ViewControllerState.Hiding;
            ViewWillDisappear();
            if (state != ViewControllerState.Hiding)
            {
                return;
            }

            if (audioSource != null && disappearSFX != null)
            {
                audioSource.PlayOneShot(disappearSFX);
            }

            state = ViewControllerState.Hidden;
            ViewDidDisappear();
        }
    }
}
