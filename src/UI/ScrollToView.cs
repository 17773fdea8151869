using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RalmeNex.UI
{
    /// <summary>
    /// Scrolls a ScrollRect so that a chosen point of a child view lines up with a chosen point of
    /// the viewport, either at once or over scrollToTime unscaled seconds. A new ScrollTo stops any
    /// scroll still running, and so does a pointer press on this object.
    /// </summary>
    public class ScrollToView : MonoBehaviour, IPointerDownHandler
    {
        public ScrollRect scrollRect;
        public float scrollToTime = 0.5f;

        protected RectTransform viewport;        

        /// <summary>
        /// Cached on first use. It falls back to the ScrollRect's own RectTransform when no
        /// viewport is assigned.
        /// </summary>
        public RectTransform ViewPort
        {
            get
            {
                if (viewport == null)
                {
                    viewport = (scrollRect.viewport != null) ?
                        scrollRect.viewport : scrollRect.transform as RectTransform;
                }
                return viewport;
            }
        }

        public RectTransform Content
        {
            get
            {
                return scrollRect.content;
            }
        }

        public void ScrollTo(RectTransform view,  Vector2 viewTargetPivot, Vector2 viewportTargetPivot, bool instantly = false)
        {
            StopAllCoroutines();

            // A view outside Content is ignored, but any scroll already running has been stopped.
            if (!view.IsChildOf(Content))
            {
                return;
            }

            var contentPivot = new Vector3(Content.rect.size.x * Content.pivot.x, Content.rect.size.y * Content.pivot.y);
            // InverseTransformPoint gives a point relative to Content's pivot. Adding size times
            // pivot measures it from Content's bottom-left corner instead.
            var viewPosition = contentPivot + Content.InverseTransformPoint(view.GetPivotPosition(viewTargetPivot));

            // Distance that can actually be scrolled on each axis. It is zero where the content
            // fits inside the viewport.
            var contentSize = Vector2.Max(Content.rect.size, ViewPort.rect.size) - ViewPort.rect.size;
            var viewportPivotOffset = new Vector3(ViewPort.rect.size.x * viewportTargetPivot.x, ViewPort.rect.size.y * viewportTargetPivot.y);
            var scrollPosition = viewPosition - viewportPivotOffset;

            // ScrollRect's normalized 0 is the left or bottom. Example: content 1000 high,
            // viewport 400, view point at 700 and viewport pivot 0.5 give 700 minus 200, so 500 of
            // 600, about 0.83.
            float normalizedX = contentSize.x > 0 ? Mathf.Clamp01(scrollPosition.x / contentSize.x) : 0;
            float normalizedY = contentSize.y > 0 ? Mathf.Clamp01(scrollPosition.y / contentSize.y) : 0;
            var normalizedPosition = new Vector2(normalizedX, normalizedY);

            if (!instantly)
            {
                StartCoroutine(ScrollToProgress(normalizedPosition));
            }
            else
            {
                scrollRect.normalizedPosition = normalizedPosition;
            }
        }

        private IEnumerator ScrollToProgress(Vector2 targetNormalizedPosition)
        {
            float timer = 0;
            var initialNormalizedPosition = scrollRect.normalizedPosition;
            while (true)
            {
                scrollRect.normalizedPosition = Vector2.Lerp(initialNormalizedPosition,
                                                            targetNormalizedPosition, 
                                                            Mathf.Clamp01(timer / scrollToTime));

                // The loop ends only after a frame has set the value with t clamped to 1, so the
                // target is always reached before stopping.
                if (timer > scrollToTime)
                {
                    yield break;
                }

                yield return null;

                timer += Time.unscaledDeltaTime;
            }
        }

        #region IPointerDownHandler
        public void OnPointerDown(PointerEventData eventData)
        {
            // Any press on this object cancels an animated scroll, so it does not fight the user's
            // drag.
            StopAllCoroutines();
        }
        #endregion
    }
}
