// Stand-in for UnityEngine.UI (engine): ScrollRect (scroll position only; no dragging, inertia or drawing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;

		// Not serialized: without a viewport the ScrollRect's own rect is the view.
		private RectTransform m_Viewport;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public RectTransform viewport
		{
			get { return m_Viewport; }
			set { m_Viewport = value; }
		}

		/// <summary>
		/// Where the view is over the content, per axis: 0 shows the content's left/bottom edge,
		/// 1 its right/top edge. Setting it moves the content.
		/// </summary>
		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		private RectTransform ViewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		// The content's lower-left corner in the view's space.
		private Vector2 ContentMinInView()
		{
			return ViewRect.InverseTransformPoint(m_Content.TransformPoint(m_Content.rect.min));
		}

		private float GetNormalizedPosition(int axis)
		{
			if (m_Content == null)
			{
				return 0f;
			}
			Rect view = ViewRect.rect;
			float hidden = m_Content.rect.size[axis] - view.size[axis];
			float offset = view.min[axis] - ContentMinInView()[axis];
			if (hidden <= 0f)
			{
				return offset > 0f ? 1f : 0f;
			}
			return offset / hidden;
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
			{
				return;
			}
			Rect view = ViewRect.rect;
			float hidden = m_Content.rect.size[axis] - view.size[axis];
			float delta = view.min[axis] - value * hidden - ContentMinInView()[axis];
			if (Mathf.Abs(delta) > 0.01f)
			{
				Vector3 position = m_Content.localPosition;
				position[axis] += delta;
				m_Content.localPosition = position;
			}
		}
	}
}
