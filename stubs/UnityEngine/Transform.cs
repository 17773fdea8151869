// Stand-in for UnityEngine (engine): Transform and RectTransform (hierarchy; position = parent position + localPosition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Parent/child hierarchy with plain values: world position is the parent's position plus
	/// localPosition, world rotation composes with the parent's; scale is never applied.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		private Vector3 m_LocalPosition;
		private Quaternion m_LocalRotation = Quaternion.identity;
		private Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>worldPositionStays keeps the world position and rotation; otherwise the local
		/// values stay. Moving under an inactive parent disables (and back).</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent))
				return;
			if (parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot make a transform a child of itself or of its own child.");
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			if (wasActive != gameObject.activeInHierarchy)
				EngineLoop.Refresh(gameObject);
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a copy of the children, so reparenting children inside a foreach still
			// visits every one of them; Unity's enumerator walks the live children by index and
			// skips some in that case.
			return m_Children.ToArray().GetEnumerator();
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				if (ReferenceEquals(t, parent))
					return true;
			}
			return false;
		}

		/// <summary>A descendant by name, or by a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, whereas Unity's SetSiblingIndex also reorders
			// root objects within the scene.
			if (m_Parent == null)
				return;
			List<Transform> siblings = m_Parent.m_Children;
			siblings.Remove(this);
			siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.position + m_LocalPosition : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? value - m_Parent.position : value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		/// <summary>
		/// Adds localPoint to the world position with no rotation or scale applied, unlike Unity,
		/// which applies both; InverseTransformPoint likewise only subtracts.
		/// </summary>
		public Vector3 TransformPoint(Vector3 localPoint)
		{
			return position + localPoint;
		}

		public Vector3 InverseTransformPoint(Vector3 worldPoint)
		{
			return worldPoint - position;
		}

		internal virtual void CopyValues(Transform source)
		{
			m_LocalPosition = source.m_LocalPosition;
			m_LocalRotation = source.m_LocalRotation;
			m_LocalScale = source.m_LocalScale;
		}
	}

	/// <summary>Rect values are plain: anchoredPosition is localPosition's x and y, the rect is
	/// sizeDelta placed around the pivot, offsets follow the engine's formulas.</summary>
	public sealed class RectTransform : Transform
	{
		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Rect rect
		{
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 change = value - offsetMin;
				m_SizeDelta -= change;
				anchoredPosition += Vector2.Scale(change, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 change = value - offsetMax;
				m_SizeDelta += change;
				anchoredPosition += Vector2.Scale(change, m_Pivot);
			}
		}

		internal override void CopyValues(Transform source)
		{
			base.CopyValues(source);
			RectTransform rt = source as RectTransform;
			if (rt == null)
				return;
			m_AnchorMin = rt.m_AnchorMin;
			m_AnchorMax = rt.m_AnchorMax;
			m_Pivot = rt.m_Pivot;
			m_SizeDelta = rt.m_SizeDelta;
		}
	}
}
