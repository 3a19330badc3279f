using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes on the press and the release of a pointer on this object.
/// </summary>
public class PointDownUp : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action onPointerDown;
    public Action onPointerUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp();
        }
    }
}
