/*
 * Lets code call Func's grey-out and layer helpers directly on a GameObject, passing every
 * argument through unchanged.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetGrey(this GameObject obj, bool isGrey, bool isChildren = true, bool isButton = false)
    {
        Func.SetGrey(obj, isGrey, isChildren, isButton);
    }

    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        Func.SetGameObjectLayer(obj, layer);
    }
}
