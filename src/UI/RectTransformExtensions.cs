using UnityEngine;

/// <summary>
/// Points of a RectTransform given by a normalized pivot: (0, 0) is the bottom left corner of its
/// rect, (1, 1) the top right one.
/// </summary>
public static class RectTransformExtensions
{
    /// <summary>
    /// Moves the transform so that the point at pivot lands on position, in anchored coordinates.
    /// </summary>
    public static void SetPivotAnchoredPosition(this RectTransform transform, Vector2 position, Vector2 pivot)
    {
        Vector2 offset = GetPivotOffset(transform, pivot);
        Vector3 scale = transform.localScale;
        transform.anchoredPosition = new Vector2(position.x - offset.x * scale.x, position.y - offset.y * scale.y);
    }

    /// <summary>
    /// The point at pivot in world space.
    /// </summary>
    public static Vector3 GetPivotPosition(this RectTransform transform, Vector2 pivot)
    {
        Vector2 offset = GetPivotOffset(transform, pivot);
        return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
    }

    /// <summary>
    /// The point at pivot in the parent's space, the space of localPosition.
    /// </summary>
    public static Vector3 GetPivotLocalPosition(this RectTransform transform, Vector2 pivot)
    {
        Vector2 offset = GetPivotOffset(transform, pivot);
        Vector3 scale = transform.localScale;
        Vector3 position = transform.localPosition;
        return new Vector3(position.x + offset.x * scale.x, position.y + offset.y * scale.y, position.z);
    }

    /// <summary>
    /// The point at pivot relative to the transform's own pivot, in its local space.
    /// </summary>
    private static Vector2 GetPivotOffset(RectTransform transform, Vector2 pivot)
    {
        Rect rect = transform.rect;
        return new Vector2(rect.x + rect.width * pivot.x, rect.y + rect.height * pivot.y);
    }
}
