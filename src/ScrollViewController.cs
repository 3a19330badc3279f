/*
 * Passes scroll-view input to the MsgSender found among its parents in Awake. Drags and
 * mouse-wheel use set isDragging, and a drag also resets the fade, the same way the scroll bar
 * does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollViewController : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    private MsgSender sender;

    private void Awake()
    {
        sender = GetComponentInParent<MsgSender>();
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
    /// isDragging stays true after wheel use until the frame the pointer leaves, found by comparing
    /// isIn with the previous frame's value.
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
