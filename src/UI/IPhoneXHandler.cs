/*
 * Applies orientation-dependent insets for a tall display. UpdateLayout scales a fixed 85-unit
 * offset by the root height relative to 2436, then lowers the top edge of the portrait screens or
 * raises the bottom edge of the upside-down screens. Update re-runs the layout whenever the device
 * orientation changes. Awake assigns enabled = false and returns straight away, so the component
 * switches itself off before recording the orientation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.UI
{
    public class IPhoneXHandler : MonoBehaviour
    {
        private const int IPHONEX_HEIGHT = 2436;
        private const int TOP_PANEL_OFFSET = 85;

        public RectTransform rootTransform;

        public List<RectTransform> portraitScreenTransforms;
        public List<RectTransform> portraitUpsideDownScreenTransforms;

        private DeviceOrientation currentDeviceOrientation;

        void Awake()
        {
            if (!(enabled = false))
                return;
            
            if (rootTransform == null)
                rootTransform = transform as RectTransform;

            currentDeviceOrientation = Input.deviceOrientation;

            UpdateLayout();
        }

        void Update()
        {
            DeviceOrientation newOrientation = Input.deviceOrientation;

            if (currentDeviceOrientation != newOrientation)
            {
                currentDeviceOrientation = newOrientation;
                UpdateLayout();
            }
        }

        void UpdateLayout()
        {
            // For example, a root height of 1218 gives 1218 / 2436 × 85 = 42.5, which is truncated
            // to 42.
            int offset = (int)((rootTransform.rect.height / (float)IPHONEX_HEIGHT) * TOP_PANEL_OFFSET);
            // Only the list for the matching orientation gets a nonzero value. Landscape, face-up,
            // face-down and unknown orientations set both lists to 0.
            int portraitOffset = currentDeviceOrientation == DeviceOrientation.Portrait ? -offset : 0;
            int portraitUpsideDownOffset = currentDeviceOrientation == DeviceOrientation.PortraitUpsideDown ? offset : 0;

            foreach (RectTransform rectTransform in portraitScreenTransforms)
            {
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, portraitOffset);
            }

            foreach (RectTransform rectTransform in portraitUpsideDownScreenTransforms)
            {
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, portraitUpsideDownOffset);
            }
        }
    }
}
