using System;
using UnityEngine;

namespace RalmeNex.UI
{
	public interface ILayoutView
	{
		/// <summary>
		/// Measures the view for the given data before layout.
		/// </summary>
		Vector2 GetSize(object data);
	}

	[Serializable]
	public struct Padding
	{
		/// <summary>
		/// All four sides are set independently, in layout units.
		/// </summary>
		public float left;
		public float right;
		public float top;
		public float bottom;
	}
}
