using UnityEngine;

/// <summary>
/// Size helpers for UI rectangles.
/// </summary>
public static class RectTransformExtensions
{
    /// <summary>
    /// The rectangle's current width and height.
    /// </summary>
    public static Vector2 GetSize(this RectTransform trans)
    {
        return trans.rect.size;
    }

    public static float GetWidth(this RectTransform trans)
    {
        return trans.rect.width;
    }

    /// <summary>
    /// Resizes the rectangle to newSize around its pivot, whatever its anchors are (the stretch from the anchors
    /// is kept and sizeDelta takes the difference).
    /// </summary>
    public static void SetSize(this RectTransform trans, Vector2 newSize)
    {
        trans.sizeDelta += newSize - trans.rect.size;
    }

    public static float GetHeight(this RectTransform trans)
    {
        return trans.rect.height;
    }

    /// <summary>
    /// Sets the rectangle's height, keeping its width.
    /// </summary>
    public static void SetHeight(this RectTransform trans, float newHeight)
    {
        trans.SetSize(new Vector2(trans.rect.size.x, newHeight));
    }

    /// <summary>
    /// Sets the rectangle's width, keeping its height.
    /// </summary>
    public static void SetWidth(this RectTransform trans, float newWidth)
    {
        trans.SetSize(new Vector2(newWidth, trans.rect.size.y));
    }
}
