/*
 * A ScrollRect that decides at the start of each drag, from the drag direction, whether to scroll
 * itself or forward the whole gesture to ConflictSource, another scroll rect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollLock : UnityEngine.UI.ScrollRect
{
    [SerializeField]
    public UnityEngine.UI.ScrollRect ConflictSource;

    /// <summary>
    /// Set in OnBeginDrag and kept until the next drag begins, so OnInitializePotentialDrag sees
    /// the previous gesture's value.
    /// </summary>
    bool m_lock = false;

    public ScrollLockType m_ScrollLockType = ScrollLockType.Lock_Vertical;

    public enum ScrollLockType
    {
        Lock_Horizontal,
        Lock_Vertical
    }
    /// <summary>
    /// 此处进行判断
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    bool JudgeFlag(PointerEventData eventData)
    {
        //垂直
        if (m_ScrollLockType == ScrollLockType.Lock_Vertical)
        {
            // Lock_Vertical locks on mostly vertical drags: a delta of (3, 8) returns true and
            // goes to ConflictSource. Equal components return false in either mode and stay with
            // this rect.
            return Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y);
        }
        //水平
        else if (m_ScrollLockType == ScrollLockType.Lock_Horizontal)
        {
            return Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y);
        }

        return false;
    }


    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnInitializePotentialDrag(eventData);
            return;
        }
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        m_lock = JudgeFlag(eventData);
        if (m_lock)
        {
            // With no ConflictSource, a locked drag is dropped instead of being handled here.
            if (ConflictSource != null)
            ConflictSource.OnBeginDrag(eventData);
            return;
        }
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnEndDrag(eventData);
            return;
        }
        base.OnEndDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnDrag(eventData);
            return;
        }
        base.OnDrag(eventData);
    }
}
