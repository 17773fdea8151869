using UnityEngine;

namespace RalmeNex
{
    /// <summary>
    /// MonoBehaviour placed on a UI object; its transform is kept as a RectTransform.
    /// </summary>
    public class RectObject : MonoBehaviour
    {
        private RectTransform rectTransform;

        public RectTransform RectTransform
        {
            get
            {
                if (rectTransform == null)
                {
                    rectTransform = transform as RectTransform;
                }
                return rectTransform;
            }
        }
    }
}
