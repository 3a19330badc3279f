/*
 * Turns Unity pointer events into press, long-press and release callbacks. A press schedules
 * DelayTimeAction after time seconds. If the timer has not been cancelled by then, it marks a long
 * touch and fires that callback. Leaving the object while pressed cancels the timer and flags the
 * press as outside. On release at most one up callback fires, chosen in the order outside, long
 * touch, plain inside, and then the press flags are reset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerAction : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler, IPointerUpHandler
{
    public Action OnPointerClickAction;
    public Action OnPointerDownAction;
    public Action OnPointerUpOutSideAction;
    public Action OnPointerLongTouchUpInsideAction;
    public Action OnPointerLongTouchAction;
    public Action OnPointerExitAction;
    public Action OnPointerInsideUpAction;
    public bool isPointerDown;
    public bool isOutSide;
    public bool isLongTouch;
    public bool isOutSideOnce;
    public bool isPointerEnter;
    /// <summary>
    /// Seconds from press to long touch; the default value of 1 fires after one second of holding.
    /// </summary>
    public float time = 1f;
    public bool isPointerUp = true;

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    private void DelayTimeAction()
    {
        UnityEngine.Debug.Log("LongTouchAction");
        this.isLongTouch = true;
        this.CancelDelayTimeAction();
        if (this.OnPointerLongTouchAction != null)
        {
            this.OnPointerLongTouchAction();
        }
    }

    private void CancelDelayTimeAction()
    {
        UnityEngine.Debug.Log("CancelDelayTimeAction");
        if (base.IsInvoking("DelayTimeAction"))
        {
            base.CancelInvoke("DelayTimeAction");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.isPointerDown = true;
        this.isPointerUp = false;
        if (this.OnPointerDownAction != null)
        {
            this.OnPointerDownAction();
        }
        // Scheduling is skipped while a timer is already pending, so repeated presses never stack
        // timers.
        if (!base.IsInvoking("DelayTimeAction"))
        {
            base.Invoke("DelayTimeAction", this.time);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        UnityEngine.Debug.Log("OnPointerUp");
        // Outside beats long touch, which beats a plain inside release. A null callback means
        // nothing fires for that case.
        if (this.isOutSide)
        {
            if (this.OnPointerUpOutSideAction != null)
            {
                this.OnPointerUpOutSideAction();
            }
        }
        else if (this.isLongTouch)
        {
            if (this.OnPointerLongTouchUpInsideAction != null)
            {
                this.OnPointerLongTouchUpInsideAction();
            }
        }
        else if (this.OnPointerInsideUpAction != null)
        {
            this.OnPointerInsideUpAction();
        }
        // Cancels any pending long touch, so a quick release never turns into one later.
        this.CancelDelayTimeAction();
        this.isLongTouch = false;
        this.isOutSide = false;
        this.isOutSideOnce = false;
        this.isPointerDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit only matters during a press; moving out with no press changes nothing.
        if (this.isPointerDown)
        {
            if (this.OnPointerExitAction != null)
            {
                this.OnPointerExitAction();
            }
            this.CancelDelayTimeAction();
            this.isLongTouch = false;
            this.isOutSide = true;
            this.isOutSideOnce = true;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        this.OnPointerClickAction = null;
        this.OnPointerDownAction = null;
        this.OnPointerUpOutSideAction = null;
        this.OnPointerLongTouchAction = null;
        this.OnPointerExitAction = null;
    }
}
