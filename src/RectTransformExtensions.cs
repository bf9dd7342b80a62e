using UnityEngine;

/// <summary>
/// Width and height of a RectTransform, read and written through its sizeDelta.
/// </summary>
public static class RectTransformExtensions
{
    public static void SetWidth(this RectTransform rectTransform, float width)
    {
        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform rectTransform, float height)
    {
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.sizeDelta.y;
    }
}
