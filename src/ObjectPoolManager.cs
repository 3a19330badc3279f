using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of reused instances, one per prefab. Spawn takes an idle instance (or makes one) and
/// turns it on; Unspawn turns it off and parks it under a hidden root for the next Spawn. An object
/// that no pool made is destroyed instead.
/// </summary>
public static class ObjectPoolManager
{
    private class Pool
    {
        public GameObject prefab;
        public Stack<GameObject> idle = new Stack<GameObject>();
    }

    private static List<Pool> pools = new List<Pool>();
    private static Dictionary<GameObject, int> poolOfPrefab = new Dictionary<GameObject, int>();
    private static Dictionary<GameObject, int> poolOfInstance = new Dictionary<GameObject, int>();
    private static Transform root;

    private static Transform Root
    {
        get
        {
            if (root == null)
            {
                GameObject go = new GameObject("ObjectPool");
                go.SetActive(false);
                Object.DontDestroyOnLoad(go);
                root = go.transform;
            }
            return root;
        }
    }

    /// <summary>
    /// Returns the prefab's pool id, making the pool with count idle instances the first time.
    /// </summary>
    public static int CreatePool(GameObject prefab, int count)
    {
        int id;
        if (poolOfPrefab.TryGetValue(prefab, out id) && pools[id].prefab != null)
        {
            return id;
        }
        id = pools.Count;
        Pool pool = new Pool();
        pool.prefab = prefab;
        pools.Add(pool);
        poolOfPrefab[prefab] = id;
        for (int i = 0; i < count; i++)
        {
            GameObject go = NewInstance(id);
            go.transform.SetParent(Root, false);
            pool.idle.Push(go);
        }
        return id;
    }

    public static GameObject Spawn(int poolID)
    {
        Pool pool = pools[poolID];
        GameObject go = null;
        // Idle instances destroyed with their scene are skipped.
        while (pool.idle.Count > 0 && go == null)
        {
            go = pool.idle.Pop();
        }
        if (go == null)
        {
            go = NewInstance(poolID);
        }
        go.transform.SetParent(null, false);
        go.SetActive(true);
        return go;
    }

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(CreatePool(prefab, 0));
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = Spawn(prefab);
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go;
    }

    /// <summary>
    /// Spawns under parent at its origin and returns the instance to the pool after lifeTime
    /// seconds.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, float lifeTime)
    {
        return Spawn(prefab, parent, Vector3.zero, prefab.transform.localScale, lifeTime);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 localPosition, Vector3 localScale, float lifeTime)
    {
        GameObject go = Spawn(prefab);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        go.transform.localScale = localScale;
        go.AddComponent<ObjectDestroyInPool>().delayTime = lifeTime;
        return go;
    }

    public static void Unspawn(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        int id;
        if (!poolOfInstance.TryGetValue(go, out id))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(Root, false);
        if (!pools[id].idle.Contains(go))
        {
            pools[id].idle.Push(go);
        }
    }

    private static GameObject NewInstance(int poolID)
    {
        GameObject go = Object.Instantiate(pools[poolID].prefab);
        poolOfInstance[go] = poolID;
        return go;
    }
}
