/*
 * Keeps closed UI objects alive for reuse under three per-name policies: a bounded queue, an idle
 * timeout, or permanent retention. AddCache applies inspector settings and registers the object in
 * the static lists that match its type, and CloseObj detaches it so it survives scene loads. A
 * repeating timer started in Awake ages idle timed entries and destroys expired ones, while queue
 * overflow evicts the oldest idle entry. QueueAndTime objects sit in both lists and leave both
 * together.
 */
using UnityEngine;
using System.Collections.Generic;
using DORVILIO.Walk;
using Battle;

/// <summary>
/// UI缓存配置
/// </summary>
[System.Serializable]
public class UICacheVo
{
    public string name;
    public CacheType cacheType;
    /// <summary>
    /// Idle seconds before a timed entry is destroyed; because it is checked every TimeNum seconds,
    /// expiry lands on the first check at or past this value.
    /// </summary>
    public int cacheTime;
}

public class UICache : MonoBehaviour
{
    [SerializeField]
    private List<UICacheVo> listVo;

    public static UICache instances;

    [SerializeField]
    private int QueueNum = 4;
    /// <summary>
    /// Interval in seconds of the repeating idle check, and also the amount added to each idle
    /// entry's timer per check.
    /// </summary>
    [SerializeField]
    private int TimeNum = 10;
    //静态变量
    private static List<ICacheObj> listCache_Queue = new List<ICacheObj>();
    private static List<ICacheObj> listCache_Time = new List<ICacheObj>();
    private static List<ICacheObj> listCache_Always = new List<ICacheObj>();

    private static string viewname = "UICache";

    private void Awake()
    {
        // The first timer call fires immediately and then repeats every TimeNum seconds;
        // DontDestroyOnLoad keeps this component, and so the ageing, alive across scene loads.
        instances = this;
        //时间Cache定时器
        InvokeRepeating("upDataTime", 0, TimeNum);
        DontDestroyOnLoad(gameObject);
    }

    public void upDataTime()
    {
        TimeEvent();
    }
    /// <summary>
    /// 获取配置Vo
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private UICacheVo getVo(ICacheObj obj)
    {
        // Linear search by name where the first match wins and null means the object keeps its own
        // CacheVo, which must already be set.
        for (int i = 0; i < listVo.Count; i++)
        {
            if (listVo[i].name == obj.CacheVo.name)
            {
                return listVo[i];
            }
        }
        return null;
    }

    private void OnDestroy()
    {
        CancelInvoke();
        ClearCache();
        instances = null;
    }

    public static void ShowPrefab()
    {
        if (instances != null)
        {
            // Any existing manager is destroyed before a new one is instantiated, and its
            // OnDestroy destroys all cached objects.
            Destroy(instances.gameObject);
        }
        var gobj = LoadManager.GetBundleAsset<GameObject>("town/ui", viewname);
        if (gobj != null)
        {
            GameObject.Instantiate(gobj);
        }
        else
        {
            // When the prefab is not loaded yet, the bundle is loaded asynchronously and the
            // lookup is retried in the callback; if it still fails, nothing is created.
            AppLoad.LoadAsset("town/ui", viewname, () =>
            {
                gobj = LoadManager.GetBundleAsset<GameObject>("town/ui", viewname);
                if (gobj != null)
                {
                    GameObject.Instantiate(gobj);
                }
            });
        }
    }


    /// <summary>
    /// 添加缓存
    /// </summary>
    /// <param name="gobj"></param>
    public static void AddCache(ICacheObj gobj)
    {
        if (instances == null)
        {
            return;
        }
        // A matching inspector entry replaces the object's own CacheVo before the cache type is
        // checked.
        var vo = instances.getVo(gobj);//获取配置
        if (vo != null)
        {
            gobj.CacheVo = vo;
        }
        if (gobj.CacheVo.cacheType == CacheType.Close)
        {
            return;
        }
        var istOpen = gobj.gameobj.GetComponent<UIViewDestroyer>();
        if (istOpen != null)
        {
            Destroy(istOpen);
        }
        var icontrt = gobj.gameobj.GetComponent<ControllerNode>();
        if (icontrt != null)
        {
            Destroy(icontrt);
        }

        //禁用点击控制
        ControllerNode.onOpenUI(gobj.CacheVo.name);

        // QueueAndTime passes both checks and lands in both lists, while Always is kept apart and
        // is never aged or evicted.
        if (gobj.CacheVo.cacheType == CacheType.Time || gobj.CacheVo.cacheType == CacheType.QueueAndTime)
        {
            addCacheTime(gobj);
        }
        if (gobj.CacheVo.cacheType == CacheType.Queue || gobj.CacheVo.cacheType == CacheType.QueueAndTime)
        {
            addCacheQueue(gobj);
        }
        if (gobj.CacheVo.cacheType == CacheType.Always)
        {
            addCacheAlways(gobj);
        }
    }

    /// <summary>
    /// 移除UI
    /// </summary>
    /// <param name="gobj"></param>
    public static void CloseObj(ICacheObj gobj)
    {
        if (instances == null)
        {
            return;
        }
        if (gobj.CacheVo.cacheType != CacheType.Close && gobj.gameobj != null)
        {
            //解除禁用点击控制
            ControllerNode.onCloseUI(gobj.CacheVo.name);

            // Having no parent while being inactive is what marks an entry idle for queue eviction
            // and timed expiry; DontDestroyOnLoad works only on root objects, so SetParent(null)
            // must come first.
            gobj.gameobj.transform.SetParent(null);
            GameObject.DontDestroyOnLoad(gobj.gameobj);

            gobj.cacheTimeCurr = 0;
        }
    }

    //清除所有缓存
    public static void ClearCache()
    {
        for (int i = 0; i < listCache_Queue.Count; i++)
        {
            if (listCache_Queue[i] != null)
            {
                if (listCache_Queue[i].gameobj)
                {
                    GameObject.Destroy(listCache_Queue[i].gameobj);
                }
            }
        }
        for (int i = 0; i < listCache_Time.Count; i++)
        {
            if (listCache_Time[i] != null)
            {
                if (listCache_Time[i].gameobj)
                {
                    GameObject.Destroy(listCache_Time[i].gameobj);
                }
            }
        }
        for (int i = 0; i < listCache_Always.Count; i++)
        {
            if (listCache_Always[i] != null)
            {
                if (listCache_Always[i].gameobj)
                {
                    GameObject.Destroy(listCache_Always[i].gameobj);
                }
            }
        }
        listCache_Queue.Clear();
        listCache_Time.Clear();
        listCache_Always.Clear();
    }
    /// <summary>
    /// 队列缓存添加
    /// </summary>
    private static void addCacheQueue(ICacheObj gobj)
    {

        int index = listCache_Queue.IndexOf(gobj);
        // An entry already present but not last is moved to the end, becoming the newest, and
        // nothing is evicted.
        if (index != -1 && index != listCache_Queue.Count - 1)
        {
            var oneVo = listCache_Queue[index];
            listCache_Queue.RemoveAt(index);
            listCache_Queue.Add(oneVo);
            return;
        }
        listCache_Queue.Add(gobj);
        // Eviction runs only when the new length exceeds QueueNum, for example on the fifth entry
        // with QueueNum 4.
        if (listCache_Queue.Count > instances.QueueNum)
        {
            ICacheObj removeObj = null;
            // The scan starts at the oldest entry, drops dead entries on the way, and takes the
            // first inactive, parentless object, with i = 200 ending the loop; if every live entry
            // is still open, the queue stays over the limit.
            for (int i = 0; i < listCache_Queue.Count; i++)
            {
                if (listCache_Queue[i] == null || listCache_Queue[i].gameobj == null)
                {
                    listCache_Queue.RemoveAt(i);
                    i--;
                    continue;
                }
                if (listCache_Queue[i].gameobj.activeSelf == false && listCache_Queue[i].gameobj.transform.parent == null)
                {
                    removeObj = listCache_Queue[i];
                    index = i;
                    i = 200;
                }
            }
            if (removeObj != null)
            {
                // The victim's timed entry is removed only when the incoming object is
                // QueueAndTime, matched by GameObject rather than by ICacheObj.
                if (gobj.CacheVo.cacheType == CacheType.QueueAndTime)
                {
                    for (int i = 0; i < listCache_Time.Count; i++)
                    {
                        if (listCache_Time[i] == null || listCache_Time[i].gameobj == null)
                        {
                            listCache_Time.RemoveAt(i);
                            i--;
                            continue;
                        }
                        if (listCache_Time[i].gameobj == removeObj.gameobj)//指向同一个对象Gameobj
                        {
                            listCache_Time.RemoveAt(i);
                            i = 200;
                        }
                    }
                }
                Destroy(listCache_Queue[index].gameobj);
                listCache_Queue.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// 时间缓存添加
    /// </summary>
    private static void addCacheTime(ICacheObj obj)
    {
        obj.cacheTimeCurr = 0;
        int index = listCache_Time.IndexOf(obj);
        if (index == -1)
        {
            listCache_Time.Add(obj);
        }
    }

    /// <summary>
    /// 一直缓存添加
    /// </summary>
    private static void addCacheAlways(ICacheObj obj)
    {
        obj.cacheTimeCurr = 0;
        int index = listCache_Always.IndexOf(obj);
        if (index == -1)
        {
            listCache_Always.Add(obj);
        }
    }
    //时间事件
    private static void TimeEvent()
    {
        ICacheObj gobj;
        // Dead entries are removed in place with i-- so that the element shifted into the slot is
        // not skipped.
        for (int i = 0; i < listCache_Time.Count; i++)
        {

            if (listCache_Time[i] == null || listCache_Time[i].gameobj == null)
            {
                listCache_Time.RemoveAt(i);
                i--;
                continue;
            }
            gobj = listCache_Time[i];
            //且预设是禁用状态并且预设无父节点(内存池(已被清理,无用的))，
            if (gobj.gameobj.activeSelf == false && gobj.gameobj.transform.parent == null)
            {
                // Only idle objects age, and reopening one pauses its count without resetting it;
                // with TimeNum 10 and cacheTime 25, the count goes 10, 20, 30, so the object is
                // destroyed on the third idle check.
                gobj.cacheTimeCurr += instances.TimeNum;
                if (gobj.cacheTimeCurr >= gobj.CacheVo.cacheTime)
                {
                    // A QueueAndTime object is also removed from the queue list so the queue keeps
                    // no slot for a destroyed object; j = 500 ends the search.
                    if (gobj.CacheVo.cacheType == CacheType.QueueAndTime)
                    {
                        for (int j = 0; j < listCache_Queue.Count; j++)
                        {
                            if (listCache_Queue[j] == null || listCache_Queue[j].gameobj == null)
                            {
                                listCache_Queue.RemoveAt(j);
                                j--;
                                continue;
                            }
                            if (listCache_Queue[j].gameobj == gobj.gameobj)//指向同一个对象Gameobj
                            {
                                listCache_Queue.RemoveAt(j);
                                j = 500;
                            }
                        }
                    }
                    Destroy(gobj.gameobj);
                    listCache_Time.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
