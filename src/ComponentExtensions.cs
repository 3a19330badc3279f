/*
 * Adds a rectTransform() shortcut that fetches the RectTransform on a component's GameObject.
 */
using UnityEngine;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component c)
    {
        return c.GetComponent<RectTransform>();
    }
}
