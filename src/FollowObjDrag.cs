using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On a list cell: dragging it makes a new FollowObjRes (newObjResources) in the hand, which the
/// setting of its tag fills (onNewRes) and which is then dropped like any piece. While dragEnable
/// is off, the drag goes on to objNotBlock (the list behind, so it still scrolls).
/// </summary>
public class FollowObjDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private FollowObjRes newObjResources;

    public bool dragEnable = true;
    public GameObject objNotBlock;

    private FollowObjRes newObj;

    private void OnPassingEvent<T>(Action<T> action)
    {
        if (objNotBlock != null)
        {
            var components = objNotBlock.GetComponents<T>();
            foreach (var component in components)
            {
                action(component);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled || !dragEnable || newObjResources == null)
        {
            OnPassingEvent<IBeginDragHandler>(h => h.OnBeginDrag(eventData));
            return;
        }
        newObj = Instantiate(newObjResources);
        newObj.transform.SetParent(transform, false);
        FollowObjVoSetting setting = FollowObjVo.GetSetting(newObj.tag);
        if (setting != null && setting.onNewRes != null)
            setting.onNewRes(this, newObj);
        newObj.BeginNew(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (newObj != null)
            newObj.OnDrag(eventData);
        else
            OnPassingEvent<IDragHandler>(h => h.OnDrag(eventData));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (newObj != null)
        {
            newObj.OnEndDrag(eventData);
            newObj = null;
        }
        else
            OnPassingEvent<IEndDragHandler>(h => h.OnEndDrag(eventData));
    }
}
