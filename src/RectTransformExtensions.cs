using UnityEngine;

/// <summary>
/// Size shortcuts on a RectTransform.
/// </summary>
public static class RectTransformExtensions
{
    /// <summary>
    /// Sets the size through sizeDelta, which equals the size while the anchors meet in one
    /// point.
    /// </summary>
    public static void SetSize(this RectTransform rectTransform, Vector2 size)
    {
        rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// The height the layout gives the rect, whatever its anchors.
    /// </summary>
    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }
}
