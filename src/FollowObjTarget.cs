using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A slot a FollowObjRes can be put on (a formation place, a skill slot). index is the slot's
/// number as the screens send it.
/// </summary>
public class FollowObjTarget : MonoBehaviour
{
    public int index;
    [HideInInspector]
    public FollowObjRes curRes;

    static List<FollowObjTarget> actives = new List<FollowObjTarget>();

    void OnEnable()
    {
        if (!actives.Contains(this))
            actives.Add(this);
    }

    void OnDisable()
    {
        actives.Remove(this);
    }

    /// <summary>
    /// The enabled slot under the screen point, or null.
    /// </summary>
    public static FollowObjTarget Find(Vector2 screenPoint, Camera cam)
    {
        for (int i = actives.Count - 1; i >= 0; i--)
        {
            FollowObjTarget target = actives[i];
            if (target == null || !target.enabled || !target.gameObject.activeInHierarchy)
                continue;
            RectTransform rect = target.transform as RectTransform;
            if (rect != null && RectTransformUtility.RectangleContainsScreenPoint(rect, screenPoint, cam))
                return target;
        }
        return null;
    }
}
