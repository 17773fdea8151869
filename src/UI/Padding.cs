/*
 * Serializable set of four float insets, one for each side.
 */
using System;
using UnityEngine;

namespace RalmeNex.UI
{
	[Serializable]
	public struct Padding
	{
		public float left;
		public float right;
		public float top;
		public float bottom;
	}
}
