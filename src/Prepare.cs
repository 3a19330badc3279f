/*
 * Keeps objects by string key and drops those left unused for keepOnce straight sessions.
 * OnceStart advances a session counter, the add and update methods stamp an entry with it, and
 * OnceEnd removes and returns every entry stamped keepOnce or more sessions back, so the caller
 * can release them.
 */
using System.Collections.Generic;

/// <summary>
/// 预加载保留：连续 keepOnce 场战斗都没用到的记录在 OnceEnd 时移出并返回
/// </summary>
public class Prepare
{
    private int keepOnce;
    private int curOnce;
    private bool isInOnce;
    private Dictionary<string, PrepareVo> dic = new Dictionary<string, PrepareVo>();

    public Prepare(int keepOnce)
    {
        this.keepOnce = keepOnce;
    }

    /// <summary>
    /// 一场开始（同一场内重复调用不计数）
    /// </summary>
    public void OnceStart()
    {
        if (isInOnce)
            return;
        isInOnce = true;
        curOnce++;
    }

    /// <summary>
    /// 一场结束，返回已过期（被移除）的记录
    /// </summary>
    public List<PrepareVo> OnceEnd()
    {
        isInOnce = false;
        List<PrepareVo> list = new List<PrepareVo>();
        foreach (PrepareVo vo in dic.Values)
        {
            // Example with keepOnce 2: an entry stamped in session 3 survives the end of session 4
            // (gap 1) and is dropped at the end of session 5 (gap 2).
            if (curOnce - vo.lastOnce >= keepOnce)
                list.Add(vo);
        }
        // Removal waits for a second loop because changing a Dictionary while enumerating its
        // Values throws.
        for (int i = 0; i < list.Count; i++)
        {
            dic.Remove(list[i].key);
        }
        return list;
    }

    public bool Exist(string key)
    {
        return dic.ContainsKey(key);
    }

    public void Add(string key, object obj)
    {
        PrepareVo vo = new PrepareVo();
        vo.key = key;
        vo.obj = obj;
        vo.lastOnce = curOnce;
        dic[key] = vo;
    }

    public void Update(string key)
    {
        PrepareVo vo;
        if (dic.TryGetValue(key, out vo))
            vo.lastOnce = curOnce;
    }

    public void JudgeAddUpdate(string key, object obj)
    {
        if (Exist(key))
            Update(key);
        else
            Add(key, obj);
    }
}
