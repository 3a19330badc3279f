/*
 * Extension methods that change one part of a RectTransform's anchoredPosition, sizeDelta or
 * offsets and keep the other parts. Vector2 is a struct, so each method reads a copy, edits it and
 * assigns it back; assigning to t.anchoredPosition.x directly would not compile.
 */
using UnityEngine;

/// <summary>
/// Sets the anchored position, size and offsets of a RectTransform.
/// </summary>
public static class RectTransformExtensions
{
    public static void SetAnchorPositionX(this RectTransform t, float x)
    {
        Vector2 p = t.anchoredPosition;
        p.x = x;
        t.anchoredPosition = p;
    }

    public static void SetAnchorPositionY(this RectTransform t, float y)
    {
        Vector2 p = t.anchoredPosition;
        p.y = y;
        t.anchoredPosition = p;
    }

    public static void AddAnchorPositionY(this RectTransform t, float y)
    {
        t.SetAnchorPositionY(t.anchoredPosition.y + y);
    }

    /// <summary>
    /// With stretched anchors sizeDelta is added to the anchor span, so this gives the exact width
    /// only when the x anchors coincide.
    /// </summary>
    public static void SetWdith(this RectTransform t, float width)
    {
        t.sizeDelta = new Vector2(width, t.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform t, float height)
    {
        t.sizeDelta = new Vector2(t.sizeDelta.x, height);
    }

    public static void SetSize(this RectTransform t, float width, float height)
    {
        t.sizeDelta = new Vector2(width, height);
    }

    // Insets from the parent's edges, for a rect stretched over it.
    public static void SetLeft(this RectTransform t, float left)
    {
        t.offsetMin = new Vector2(left, t.offsetMin.y);
    }

    public static void SetRight(this RectTransform t, float right)
    {
        // offsetMax is measured from the parent's top-right corner along positive axes, so an
        // inset is stored negated: SetRight(10) stores -10, and SetTop does the same for y.
        t.offsetMax = new Vector2(-right, t.offsetMax.y);
    }

    public static void SetTop(this RectTransform t, float top)
    {
        t.offsetMax = new Vector2(t.offsetMax.x, -top);
    }

    public static void SetBottom(this RectTransform t, float bottom)
    {
        t.offsetMin = new Vector2(t.offsetMin.x, bottom);
    }
}
