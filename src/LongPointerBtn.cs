/*
 * A Selectable that runs two optional callbacks after its own press and release handling, so
 * callers can react separately to pointer down and pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class LongPointerBtn : Selectable 
{

    public System.Action onPointerDown;
    public System.Action onPointerUp;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // Either callback may be unset; the null check skips it.
        if (onPointerDown != null)
            onPointerDown();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (onPointerUp != null)
            onPointerUp();
    }
}
