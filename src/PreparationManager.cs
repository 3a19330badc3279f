/*
 * Keeps preloaded GameObjects in two keyed stores on a host that survives scene loads: a per-scene
 * pool emptied by OnLevelWasLoaded and a persistent store kept until removed or cleaned. Stored
 * objects are parented under one of two inactive holder children. The static methods create the
 * host on first use and forward to the instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 准备角色
/// 场景
/// </summary>
public class PreparationManager : BaseISingleton<PreparationManager>
{
    Transform tfTmp;
    Transform tfDontDestroy;
    Dictionary<string, GameObject> dicPool = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> dicDontDestroy = new Dictionary<string, GameObject>();
    protected override void Awake()
    {
        base.Awake();
        Transform trans = transform;
        DontDestroyOnLoad(gameObject);
        // Both holders are inactive, so stored objects are inactive in the hierarchy while they
        // wait.
        tfTmp = new GameObject("TfTmp").transform;
        tfTmp.SetParent(trans, false);
        tfTmp.gameObject.SetActive(false);
        tfDontDestroy = new GameObject("TfDontDestroy").transform;
        tfDontDestroy.SetParent(trans, false);
        tfDontDestroy.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks only the persistent store; keys in the per-scene pool are not found here.
    /// </summary>
    bool _Contains(string key)
    {
        return dicDontDestroy.ContainsKey(key);
    }
    void _Add(string key, GameObject gobj,bool dontDestroy)
    {
        // A duplicate key is ignored: the stored object stays, and the new one is neither kept nor
        // reparented.
        if(dontDestroy){
            if (_Contains(key))
                return;
            gobj.transform.SetParent(tfDontDestroy);
            dicDontDestroy.Add(key, gobj);
        }
        else{
            if(dicPool.ContainsKey(key))
                return;
            gobj.transform.SetParent(tfTmp);
            dicPool.Add(key, gobj);
        }
    }
    /// <summary>
    /// Removing destroys the stored object as well as the entry; a missing key does nothing.
    /// </summary>
    void _Remove(string key, bool dontDestroy) 
    {
        if(dontDestroy){
            if (!_Contains(key))
                return;
            Destroy(dicDontDestroy[key]);
            dicDontDestroy.Remove(key);
        }
        else{
            if(!dicPool.ContainsKey(key))
                return;
            Destroy(dicPool[key]);
            dicPool.Remove(key);
        }
    }

    void _Clean(bool dontDestroy) 
    {
        if (dontDestroy)
        {
            foreach(KeyValuePair<string,GameObject> data in dicDontDestroy)
                Destroy(data.Value);
            dicDontDestroy.Clear();
        }
        else
        {
            foreach(KeyValuePair<string,GameObject> data in dicPool)
                Destroy(data.Value);
            dicPool.Clear();
        }
    }

    /// <summary>
    /// Unity calls this after each scene load; only the per-scene pool is emptied.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        _Clean(false);
    }

    /// <summary>
    /// Creates the host on first use; Awake then keeps it across scenes.
    /// </summary>
    static void _Init() 
    {
        if(!IsValid())
        {
            var gobj = new GameObject(typeof(PreparationManager).Name);
            gobj.AddComponent<PreparationManager>();
        }
    }
    public static bool Contains(string key) 
    {
        _Init();
        return I._Contains(key);
    }
    public static void Add(string key, GameObject gobj, bool dontDestroy) 
    {
        _Init();
        I._Add(key, gobj, dontDestroy);
    }
    public static void Remove(string key, bool dontDestroy) 
    {
        _Init();
        I._Remove(key, dontDestroy);
    }
    public static void Clean(bool dontDestroy)
    {
        _Init();
        I._Clean(dontDestroy);
    }
}
