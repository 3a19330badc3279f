/*
 * Reuses role instances per bundle|asset key. Pop dequeues a pooled role or instantiates the
 * prefab, activates it and records it as popped. Push deactivates a role under the pool's
 * transform and queues it. ToPool pushes every popped role back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色对象池：按 包|资源名 复用角色实例
/// </summary>
public class RolePool : BaseISingleton<RolePool>
{
    private Dictionary<string, Queue<RoleBase>> pool = new Dictionary<string, Queue<RoleBase>>();
    private Dictionary<RoleBase, string> keys = new Dictionary<RoleBase, string>();
    private List<RoleBase> popped = new List<RoleBase>();

    public RoleBase Pop(string assetBundle, string asset)
    {
        string key = assetBundle + "|" + asset;
        RoleBase role = null;
        Queue<RoleBase> queue;
        // Skips queued roles destroyed elsewhere, which compare equal to null in Unity.
        while (role == null && pool.TryGetValue(key, out queue) && queue.Count > 0)
        {
            role = queue.Dequeue();
        }
        if (role == null)
        {
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>(assetBundle, asset);
            GameObject go = Instantiate(prefab);
            go.name = asset;
            role = go.GetComponent<RoleBase>();
            // Only roles instantiated here get a key, so Push destroys any other role instead of
            // pooling it.
            keys[role] = key;
        }
        role.transform.SetParent(null);
        role.gameObject.SetActive(true);
        popped.Add(role);
        return role;
    }

    public void Push(RoleBase role)
    {
        if (role == null)
            return;
        popped.Remove(role);
        string key;
        if (!keys.TryGetValue(role, out key))
        {
            Destroy(role.gameObject);
            return;
        }
        role.gameObject.SetActive(false);
        role.transform.SetParent(transform, false);
        Queue<RoleBase> queue;
        if (!pool.TryGetValue(key, out queue))
        {
            queue = new Queue<RoleBase>();
            pool[key] = queue;
        }
        // Pushing the same role twice queues it only once.
        if (!queue.Contains(role))
            queue.Enqueue(role);
    }

    /// <summary>
    /// 预热出来的角色全部回池
    /// </summary>
    public void ToPool()
    {
        // Copies the list because Push removes roles from popped during the loop.
        List<RoleBase> list = new List<RoleBase>(popped);
        for (int i = 0; i < list.Count; i++)
        {
            Push(list[i]);
        }
    }
}
