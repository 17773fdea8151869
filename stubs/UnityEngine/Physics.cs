// Stand-in for UnityEngine (engine): 2D colliders and Physics2D overlap queries; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		/// <summary>Collider origin in world space: the object's position plus offset.</summary>
		internal Vector2 WorldOrigin
		{
			get
			{
				Vector3 p = transform.position;
				return new Vector2(p.x + offset.x, p.y + offset.y);
			}
		}

		/// <summary>How far the object's own scale stretches the shape (parents are not scaled here).</summary>
		internal float Scale
		{
			get
			{
				Vector3 s = transform.localScale;
				return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		internal virtual bool OverlapsCircle(Vector2 center, float radius)
		{
			return false;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool OverlapsCircle(Vector2 center, float circleRadius)
		{
			float reach = radius * Scale + circleRadius;
			return (WorldOrigin - center).sqrMagnitude <= reach * reach;
		}
	}

	/// <summary>A polyline through points (local to the object).</summary>
	public class EdgeCollider2D : Collider2D
	{
		public float edgeRadius;

		private Vector2[] m_Points = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points
		{
			get { return (Vector2[])m_Points.Clone(); }
			set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		internal override bool OverlapsCircle(Vector2 center, float circleRadius)
		{
			Vector2 origin = WorldOrigin;
			float scale = Scale;
			float reach = edgeRadius + circleRadius;
			for (int i = 0; i + 1 < m_Points.Length; i++)
			{
				Vector2 a = origin + m_Points[i] * scale;
				Vector2 b = origin + m_Points[i + 1] * scale;
				if (DistanceToSegmentSqr(center, a, b) <= reach * reach)
					return true;
			}
			if (m_Points.Length == 1)
				return (origin + m_Points[0] * scale - center).sqrMagnitude <= reach * reach;
			return false;
		}

		private static float DistanceToSegmentSqr(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float length = ab.sqrMagnitude;
			float t = length > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / length) : 0f;
			return (a + ab * t - p).sqrMagnitude;
		}
	}

	public static class Physics2D
	{
		/// <summary>Every enabled collider of an active scene object whose shape touches the circle.</summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (collider != null && collider.isActiveAndEnabled && collider.OverlapsCircle(point, radius))
					result.Add(collider);
			}
			return result.ToArray();
		}
	}
}
