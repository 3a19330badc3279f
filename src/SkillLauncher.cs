using System;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.EventSystems;

/// <summary>
/// Turns touches on the fight pad into control events: a drag moves the role (direction of the
/// finger from where it went down; a fast drag is a swift move), a tap attacks, lifting the finger
/// ends the move, and holding charges (seconds held).
/// </summary>
public class SkillLauncher : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Finger speed (pixels a second) from which a drag counts as a swift move.
    /// </summary>
    public float swiftSpeed = 2000f;
    /// <summary>
    /// Seconds a still finger must be held before charging starts.
    /// </summary>
    public float chargeDelay = 0.3f;

    public event Action<Gesture, Vector3> OnControlSwiftMove;
    public event Action<Gesture> OnControlTap;
    public event Action<Gesture, Vector3, bool> OnControlMove;
    public event Action<Gesture> OnControlTouchUp;
    public event Action<float> OnCharge;
    public event Action<float> OnChargeDown;
    public event Action<float> OnChargeUp;

    bool isDown = false;
    bool isMoved = false;
    bool isCharging = false;
    float downTime;

    public void OnDrag(PointerEventData eventData)
    {
        Gesture gesture = ToGesture(eventData);
        Vector2 dir2 = gesture.position - gesture.startPosition;
        Vector3 dir = new Vector3(dir2.x, dir2.y, 0).normalized;
        isMoved = true;
        float speed = gesture.deltaTime > 0 ? gesture.deltaPosition.magnitude / gesture.deltaTime : 0;
        if (speed >= swiftSpeed && OnControlSwiftMove != null)
            OnControlSwiftMove(gesture, dir);
        else if (OnControlMove != null)
            OnControlMove(gesture, dir, true);
    }

    static Gesture ToGesture(PointerEventData eventData)
    {
        Gesture gesture = new Gesture();
        gesture.fingerIndex = eventData.pointerId;
        gesture.startPosition = eventData.pressPosition;
        gesture.position = eventData.position;
        gesture.deltaPosition = eventData.delta;
        gesture.deltaTime = Time.deltaTime;
        return gesture;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        isMoved = false;
        isCharging = false;
        downTime = Time.time;
    }

    void Update()
    {
        if (!isDown || isMoved)
            return;
        float held = Time.time - downTime;
        if (held < chargeDelay)
            return;
        if (!isCharging)
        {
            isCharging = true;
            if (OnChargeDown != null)
                OnChargeDown(held);
        }
        if (OnCharge != null)
            OnCharge(held);
    }

    /// <summary>
    /// Finger lifted: a short still touch is a tap; a charge ends; a move ends.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isDown)
            return;
        Gesture gesture = ToGesture(eventData);
        isDown = false;
        float held = Time.time - downTime;
        if (isCharging)
        {
            isCharging = false;
            if (OnChargeUp != null)
                OnChargeUp(held);
        }
        else if (!isMoved && OnControlTap != null)
            OnControlTap(gesture);
        if (OnControlTouchUp != null)
            OnControlTouchUp(gesture);
    }
}
