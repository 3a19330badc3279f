/*
 * Passes scroll-bar input to MsgSender: a drag or mouse-wheel use over the bar sets isDragging,
 * which stops LateUpdate from holding the scroll value at 0, and a drag also resets the fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Scrollbar scroll;
    public MsgSender sender;

    /// <summary>
    /// Until this is called, sender.scrollBar stays unset and LateUpdate skips the scroll hold.
    /// </summary>
    public void SetScrollBar()
    {
        sender.scrollBar = this;
    }

    #region Delegate Methods
    public void OnDrag(PointerEventData eventData)
    {
        if (sender != null)
        {
            sender.isDragging = true;
            sender.ActivateMsgSender();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (sender != null)
        {
            sender.isDragging = false;
        }
    }
    #endregion

    #region Scroll detection
    bool isIn, lastState;
    public void OnPointerEnter(PointerEventData eventData)
    {
        isIn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isIn = false;
    }

    /// <summary>
    /// Wheel movement while the pointer is inside sets isDragging; the flag is cleared only on the
    /// frame the pointer leaves, not when the wheel stops.
    /// </summary>
    void Update()
    {
        if (isIn && Input.GetAxis("Mouse ScrollWheel") != 0f)
            sender.isDragging = true;
        else if (isIn != lastState && !isIn)
            sender.isDragging = false;

        lastState = isIn;
    }
    #endregion
}
