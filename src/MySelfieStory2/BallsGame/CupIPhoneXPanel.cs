/*
 * CupIPhoneXHandler deactivates and destroys its object in Awake, as its support flag is fixed to
 * false. CupIPhoneXPanel checks device orientation each frame and, on a change, animates its scale
 * toward one for portrait upside down or toward zero otherwise, over enableTime seconds of
 * unscaled time. CupIPhoneXCorners adds nothing to the handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class CupIPhoneXHandler : MonoBehaviour
    {
        
        void Awake()
        {
            bool supportsPanel = false;

            if (!supportsPanel)
            {
                // Hides the object at once, since Destroy only takes effect at the end of the
                // frame.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }

    public class CupIPhoneXPanel : CupIPhoneXHandler {
        public float enableTime = 1;
        public Transform goTransform;
        public Collider2D panelCollider;
        
        DeviceOrientation currentDeviceOrientation;

        public Transform GoTransform
        {
            get
            {
                if(goTransform == null)
                    goTransform = transform;

                return goTransform;
            }
        }

        void Start()
        {
            currentDeviceOrientation = Input.deviceOrientation;
            // Applies the starting orientation without waiting for a change.
            UpdateState();
        }
        void Update()
        {
            var deviceOrientation = Input.deviceOrientation;
            if ( currentDeviceOrientation != deviceOrientation)
            {
                currentDeviceOrientation = deviceOrientation;
                UpdateState();
            }
        }

        void UpdateState()
        {
            // Stops any running animation so two don't fight over the scale; the new one starts
            // from wherever the old one left it.
            StopAllCoroutines();
            StartCoroutine(UpdateStateProgress(currentDeviceOrientation == DeviceOrientation.PortraitUpsideDown));
        }
        IEnumerator UpdateStateProgress(bool show)
        {
            Vector3 targetScale = show? Vector3.one: Vector3.zero;
            // E.g. a hide cut off halfway restarts from that half scale, not from one.
            Vector3 currentScale = GoTransform.localScale;
            float timer = 0;
            while(true)
            {
                 float progress = Mathf.Clamp01(timer / enableTime);
                 GoTransform.localScale = Vector3.Lerp(currentScale, targetScale, progress);

                // Exits after setting the exact target scale, since progress is clamped to 1.
                if(progress >= 1)
                    yield break;

                yield return null;
                // Unscaled time keeps the animation running when timeScale is zero; it is added
                // after the yield, so the first frame sets the starting scale.
                timer += Time.unscaledDeltaTime;
            }
        }
    }

    public class CupIPhoneXCorners : CupIPhoneXHandler { }
}
