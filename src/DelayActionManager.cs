/*
 * Keeps a list of pending callbacks and counts each one down in Update by scaled or unscaled frame
 * time. A callback fires and is removed when its time reaches zero. Passing a type other than None
 * replaces any earlier pending entry of that type. While the fight is paused, entries not flagged
 * inPause are frozen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延时回调：按游戏时间或真实时间到点执行，同类型的只留最后一个
/// </summary>
public class DelayActionManager : BaseISingleton<DelayActionManager>
{
    private class DelayVo
    {
        public DelayedActionType type;
        public Action action;
        public float time;
        public bool unscaled;
        public bool inPause;
    }

    private List<DelayVo> list = new List<DelayVo>();

    public void DelayAction(Action action, float time, bool unscaled = false, bool inPause = false)
    {
        DelayAction(DelayedActionType.None, action, time, unscaled, inPause);
    }

    public void DelayAction(DelayedActionType type, Action action, float time, bool unscaled = false, bool inPause = false)
    {
        if (action == null)
            return;
        // Entries of type None are never deduplicated, so any number of them can be pending at
        // once.
        if (type != DelayedActionType.None)
            RemoveDelayAction(type);
        DelayVo vo = new DelayVo();
        vo.type = type;
        vo.action = action;
        vo.time = time;
        vo.unscaled = unscaled;
        vo.inPause = inPause;
        list.Add(vo);
    }

    public void RemoveDelayAction(Action action)
    {
        list.RemoveAll(d => d.action == action);
    }

    public void RemoveDelayAction(DelayedActionType type)
    {
        list.RemoveAll(d => d.type == type);
    }

    void Update()
    {
        for (int i = 0; i < list.Count; i++)
        {
            DelayVo vo = list[i];
            if (FightPause.isPause && !vo.inPause)
                continue;
            vo.time -= vo.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (vo.time <= 0)
            {
                // The entry is removed before its callback runs, and the index steps back so the
                // next entry is not skipped.
                list.RemoveAt(i);
                i--;
                vo.action();
            }
        }
    }
}
