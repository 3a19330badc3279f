/*
 * Lets a drag handle resize the parent MsgSender's RectTransform. OnDrag records the mouse
 * position once and sets isDrag. Update then adds each frame's mouse movement to the height and,
 * when the sender is self-adapting and horizontally resizable, to the width, clamping both to the
 * sender's limits. OnEndDrag stops the tracking.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SenderResize : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public bool horizontal;
    public bool vertical;

    public bool isDrag = false;

    private float lastX;
    private float lastY;

    RectTransform senderRT;
    MsgSender sender;

    void Awake()
    {
        // A MsgSender must be on this object or a parent, since its RectTransform is read right
        // away.
        sender = GetComponentInParent<MsgSender>();
        senderRT = sender.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (isDrag)
        {
			sender.ActivateMsgSender ();
			if(sender.verticalResizable && vertical)
            {
                //不相等才进行运算,不然每帧都会有浮点精度问题
                if (lastY != Input.mousePosition.y)
                {
                    // With lastY at 300 and the mouse at 320, dif is 20, so the height grows by 20
                    // before clamping to senderMinHeight..senderMaxHeight.
                    var dif = -lastY + Input.mousePosition.y;
                    var s = senderRT.sizeDelta;
                    s = s + new Vector2(0, dif);
                    senderRT.sizeDelta = new Vector2(s.x, Mathf.Clamp(s.y, sender.senderMinHeight, sender.senderMaxHeight));

                    lastY = Input.mousePosition.y;
                }
            }
			if(sender.IsSelfAdaptation() && sender.horizontalResizable && horizontal)
            {
                if (lastX != Input.mousePosition.x)
                {
                    var dif = -lastX + Input.mousePosition.x;
                    var s = senderRT.sizeDelta;
                    s = s + new Vector2(dif, 0);
                    senderRT.sizeDelta = new Vector2(Mathf.Clamp(s.x, sender.senderMinWidth, sender.senderMaxWidth), s.y);

                    lastX = Input.mousePosition.x;
                }
            }
        }

        
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            if (vertical)
            {
                lastY = Input.mousePosition.y;
            }
			// Width tracking starts only when the sender is self-adapting, the same condition
			// Update checks.
			if (horizontal && sender.IsSelfAdaptation())
            {
                lastX = Input.mousePosition.x;
            }
            isDrag = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
    }
}
