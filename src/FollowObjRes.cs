using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A piece that sits on a FollowObjTarget and can be dragged to another slot (put, or swapped
/// with the piece there), off every slot (removed) or back (cancelled). What each step means is
/// the FollowObjVoSetting registered for its tag.
/// </summary>
public class FollowObjRes : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public new int tag = 1;
    public bool canChange = true;
    [HideInInspector]
    public FollowObjTarget curTarget;

    bool isDragging = false;
    bool isNew = false;
    Transform startParent;
    Vector3 startPosition;

    Camera m_camera
    {
        get { return UIController.instance == null ? null : UIController.instance.cameraUI; }
    }

    FollowObjVoSetting Setting
    {
        get { return FollowObjVo.GetSetting(tag); }
    }

    /// <summary>
    /// Puts the piece on target; isRemove: takes it off target instead (the slot's curRes still names
    /// it, as the screens destroy it through curRes next).
    /// </summary>
    public void SetTarget(FollowObjTarget target, bool isRemove = false)
    {
        if (isRemove)
        {
            if (curTarget == target)
                curTarget = null;
            return;
        }
        if (curTarget != null && curTarget != target && curTarget.curRes == this)
            curTarget.curRes = null;
        curTarget = target;
        if (target == null)
            return;
        target.curRes = this;
        transform.SetParent(target.transform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Takes the piece off its slot for good.
    /// </summary>
    public void RemovefromTarget()
    {
        FollowObjVoSetting setting = Setting;
        if (setting != null && setting.onRemoveRes != null)
            setting.onRemoveRes(this);
        if (curTarget != null)
        {
            curTarget.curRes = null;
            SetTarget(curTarget, true);
        }
        Destroy(gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDragging || !enabled)
            return;
        FollowObjVoSetting setting = Setting;
        if (setting != null && setting.onClickRes != null)
            setting.onClickRes(this);
    }

    /// <summary>
    /// A piece just made by a FollowObjDrag starts in the hand, on no slot.
    /// </summary>
    public void BeginNew(PointerEventData eventData)
    {
        isNew = true;
        OnBeginDrag(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled)
            return;
        FollowObjVoSetting setting = Setting;
        if (!canChange)
        {
            if (setting != null && setting.onCancelRes != null)
                setting.onCancelRes(this, true);
            return;
        }
        isDragging = true;
        FollowObjVo.BeginProcess(tag);
        startParent = transform.parent;
        startPosition = transform.localPosition;
        if (UIController.instance != null && UIController.instance.canvasMain != null)
            transform.SetParent(UIController.instance.canvasMain.transform, true);
        if (setting != null && setting.onBeginDragRes != null)
            setting.onBeginDragRes(this);
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging)
            return;
        Camera cam = m_camera;
        if (cam == null)
            return;
        Vector3 screen = cam.WorldToScreenPoint(transform.position);
        transform.position = cam.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, screen.z));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
            return;
        isDragging = false;
        FollowObjVo.EndProcess(tag);
        FollowObjVoSetting setting = Setting;
        FollowObjTarget target = FollowObjTarget.Find(eventData.position, m_camera);
        FollowObjTarget lastTarget = curTarget;

        if (target == null)
        {
            // Dropped off every slot: a placed piece is removed, a new one vanishes.
            if (lastTarget != null)
                RemovefromTarget();
            else
                Destroy(gameObject);
            return;
        }
        if (target == lastTarget)
        {
            Back();
            if (setting != null && setting.onCancelRes != null)
                setting.onCancelRes(this, false);
            return;
        }
        FollowObjRes other = target.curRes;
        if (other == null)
        {
            SetTarget(target);
            isNew = false;
            if (setting != null && setting.onPutRes != null)
                setting.onPutRes(lastTarget, this);
            return;
        }
        if (!other.canChange)
        {
            Back();
            if (setting != null && setting.onCancelRes != null)
                setting.onCancelRes(this, true);
            return;
        }
        // Swap: the piece on the slot moves to the slot this one came from, or goes when this one
        // is new. The handler sees both pieces on their new slots (the one that goes on none), as
        // it sends each slot's new piece.
        if (lastTarget != null)
        {
            SetTarget(target);
            other.SetTarget(lastTarget);
        }
        else
        {
            other.SetTarget(target, true);
            SetTarget(target);
        }
        isNew = false;
        if (setting != null && setting.onReplaceRes != null)
            setting.onReplaceRes(this, other);
        if (lastTarget == null)
            Destroy(other.gameObject);
    }

    void Back()
    {
        if (isNew || startParent == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.SetParent(startParent);
        transform.localPosition = startPosition;
    }
}
