/*
 * Shared UI types: ILayoutView lets a view report its size for given data, and SizeRange clamps a
 * length between min and an optional max.
 */
using System;
using UnityEngine;

namespace RalmeNex.UI
{
    public interface ILayoutView
    {
        Vector2 GetSize(System.Object data);
    }

    [Serializable]
    public struct SizeRange
    {
        public float min;
        public float max;
        
        public float Clamp(float value)
        {
            // A max of zero or less means no upper bound. Example: min 40, max 0 leaves 300 as
            // 300.
            return Mathf.Clamp(value, min, max > 0 ? max : float.MaxValue);
        }
    }
}
