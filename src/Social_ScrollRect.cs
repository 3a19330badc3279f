/*
 * Extends ScrollRect so that other code can react to the start of a drag through OnBeginDragCall.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;

/// <summary>
/// 社交用的滑动组件- 监听拖动事件
/// </summary>
public class Social_ScrollRect : ScrollRect
{
    //监听拖动开始
    public Action OnBeginDragCall;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Base handling runs first, so the drag has begun before listeners run.
        base.OnBeginDrag(eventData);

        if (OnBeginDragCall != null)
        {
            OnBeginDragCall.Invoke();
        }
    }
}
