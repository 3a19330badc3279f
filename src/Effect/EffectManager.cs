/*
 * Pools effect instances by integer id. Each prefab is registered once per id in assetPool. Create
 * reuses a queued inactive instance or instantiates the prefab, and DestroyEffect puts instances
 * back into the queue for their id. liveEffect maps each handed-out instance to its id, which is
 * what lets DestroyEffect queue it again; objects not in that map are destroyed outright.
 * Instances can also be grouped under a role state id so that CleanRoleState returns them all
 * together. effectOwnerKey remembers which caller keys asked for an instance until it is returned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Effect
{
    /// <summary>
    /// 特效池：按 id 登记预制体，创建、回收、按角色状态清理
    /// </summary>
    public class EffectManager : BaseISingleton<EffectManager>
    {
        private Dictionary<int, GameObject> assetPool = new Dictionary<int, GameObject>();
        private Dictionary<int, Queue<GameObject>> freePool = new Dictionary<int, Queue<GameObject>>();
        private Dictionary<GameObject, int> liveEffect = new Dictionary<GameObject, int>();
        private Dictionary<int, List<GameObject>> roleStateEffect = new Dictionary<int, List<GameObject>>();
        private HashSet<string> effPre = new HashSet<string>();

        /// <summary>创建者的 key，状态特效结束时按 key 销毁</summary>
        public Dictionary<GameObject, List<string>> effectOwnerKey = new Dictionary<GameObject, List<string>>();

        public Transform m_Transform { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            m_Transform = transform;
        }

        public void RegisterAssetPool(EffGobj vo)
        {
            // The first registration wins, so a later prefab for the same id is ignored. A failed
            // load leaves the id unregistered, and Create for that id then returns null.
            if (vo == null || !vo.hasData || assetPool.ContainsKey(vo.id))
                return;
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>(vo.ab, vo.name);
            if (prefab != null)
                assetPool[vo.id] = prefab;
        }

        public void RegisterAssetPool(int key, GameObject prefab)
        {
            if (prefab != null && !assetPool.ContainsKey(key))
                assetPool[key] = prefab;
        }

        public void RegisterAssetPoolAndLoad(EffGobj vo)
        {
            RegisterAssetPool(vo);
            // Creating one instance and returning it at once leaves a ready instance in the free
            // queue for the first real Create.
            GameObject go = Create(vo.id);
            if (go != null)
                DestroyEffect(go);
        }

        public void UpdateEffPre(string id)
        {
            effPre.Add(id);
        }

        public GameObject Create(int id)
        {
            return Create(id, m_Transform, Vector3.zero, Quaternion.identity);
        }

        public GameObject Create(int id, Vector3 position, Quaternion rotation)
        {
            return Create(id, m_Transform, position, rotation);
        }

        public GameObject Create(int id, Vector3 position, Quaternion rotation, float scale, bool active)
        {
            GameObject go = Create(id, m_Transform, position, rotation);
            if (go != null)
            {
                go.transform.localScale = Vector3.one * scale;
                go.SetActive(active);
            }
            return go;
        }

        public GameObject Create(string ownerKey, int id)
        {
            GameObject go = Create(id);
            if (go != null)
            {
                List<string> keys;
                if (!effectOwnerKey.TryGetValue(go, out keys))
                {
                    keys = new List<string>();
                    effectOwnerKey[go] = keys;
                }
                keys.Add(ownerKey);
            }
            return go;
        }

        public GameObject Create(int id, Transform parent, Vector3 position, Quaternion rotation)
        {
            GameObject prefab;
            if (!assetPool.TryGetValue(id, out prefab))
                return null;
            GameObject go = null;
            Queue<GameObject> queue;
            // The loop skips queued entries that Unity has since destroyed, because those compare
            // equal to null.
            while (go == null && freePool.TryGetValue(id, out queue) && queue.Count > 0)
            {
                go = queue.Dequeue();
            }
            if (go == null)
            {
                go = Instantiate(prefab);
                // Every pooled instance gets a controller, since Play is called on it just below.
                if (go.GetComponent<EffectController>() == null)
                    go.AddComponent<EffectController>();
            }
            // worldPositionStays is false, and the world position and rotation are then set
            // explicitly, so the parent only decides where the object sits in the hierarchy.
            go.transform.SetParent(parent == null ? m_Transform : parent, false);
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            // Registering the instance here is what lets DestroyEffect recycle it later instead of
            // destroying it.
            liveEffect[go] = id;
            go.GetComponent<EffectController>().Play();
            return go;
        }

        public void DestroyEffect(GameObject go)
        {
            if (go == null)
                return;
            // Owner keys are dropped first, so a recycled instance starts with no owners.
            effectOwnerKey.Remove(go);
            int id;
            if (!liveEffect.TryGetValue(go, out id))
            {
                Destroy(go);
                return;
            }
            liveEffect.Remove(go);
            // Components get a chance to clear their state before the instance waits in the queue.
            var resets = go.GetComponentsInChildren<IResetDataBeforePool>(true);
            for (int i = 0; i < resets.Length; i++)
                resets[i].ResetDataBeforePool();
            go.SetActive(false);
            go.transform.SetParent(m_Transform, false);
            Queue<GameObject> queue;
            if (!freePool.TryGetValue(id, out queue))
            {
                queue = new Queue<GameObject>();
                freePool[id] = queue;
            }
            queue.Enqueue(go);
        }

        /// <summary>
        /// 角色切换动作时，挂在上一个动作上的特效
        /// </summary>
        public void RoleChangeState(int stateId, GameObject obj)
        {
            List<GameObject> list;
            if (!roleStateEffect.TryGetValue(stateId, out list))
            {
                list = new List<GameObject>();
                roleStateEffect[stateId] = list;
            }
            // Duplicates are not checked, so the same object can be listed twice under one state.
            list.Add(obj);
        }

        public void CleanRoleState(int stateId)
        {
            List<GameObject> list;
            if (!roleStateEffect.TryGetValue(stateId, out list))
                return;
            // The group is removed before its members are returned. Inactive or destroyed members
            // are skipped.
            roleStateEffect.Remove(stateId);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && list[i].activeSelf)
                    DestroyEffect(list[i]);
            }
        }

        public GameObject GetParticleEff(int stateId, int id)
        {
            List<GameObject> list;
            if (!roleStateEffect.TryGetValue(stateId, out list))
                return null;
            for (int i = 0; i < list.Count; i++)
            {
                int liveId;
                // Returns the first member of the group that is currently live with the given id.
                // Returned instances no longer match because they have left liveEffect.
                if (list[i] != null && liveEffect.TryGetValue(list[i], out liveId) && liveId == id)
                    return list[i];
            }
            return null;
        }

        public void DeactivateAllEffectsForVictory()
        {
            // The keys are copied first because DestroyEffect removes entries from liveEffect
            // during the loop.
            List<GameObject> list = new List<GameObject>(liveEffect.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                DestroyEffect(list[i]);
            }
        }
    }
}
