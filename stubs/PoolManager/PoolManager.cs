// Stand-in for PoolManager (Path-o-logical Games): named pools of prefab instances that are spawned and reused.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		/// <summary>The pools by name; a SpawnPool adds itself under its object's name.</summary>
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		public bool cullDespawned;
		public int cullAbove = 50;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public bool dontDestroyOnLoad;
		readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
		string poolName;

		void Awake()
		{
			poolName = gameObject.name;
			PoolManager.Pools[poolName] = this;
		}

		void Start()
		{
			if (dontDestroyOnLoad)
				DontDestroyOnLoad(gameObject);
		}

		void OnDestroy()
		{
			SpawnPool pool;
			if (poolName != null && PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this)
				PoolManager.Pools.Remove(poolName);
		}

		/// <summary>Adds the prefab's pool and makes its preloadAmount instances, put away under this object.</summary>
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (GetPrefabPool(prefabPool.prefab.gameObject) != null)
				return;
			prefabPools.Add(prefabPool);
			for (int i = 0; i < prefabPool.preloadAmount; i++)
			{
				Transform inst = NewInstance(prefabPool);
				inst.gameObject.SetActive(false);
				prefabPool.despawned.Add(inst);
			}
		}

		public PrefabPool GetPrefabPool(GameObject prefab)
		{
			foreach (var p in prefabPools)
				if (p.prefab != null && (p.prefab.gameObject == prefab || p.prefab.name == prefab.name))
					return p;
			return null;
		}

		Transform NewInstance(PrefabPool p)
		{
			Transform inst = Instantiate(p.prefab);
			inst.name = p.prefab.name;
			inst.SetParent(transform, false);
			return inst;
		}

		/// <summary>A put-away instance of the named prefab, or a new one.</summary>
		public Transform Spawn(string prefabName)
		{
			foreach (var p in prefabPools)
			{
				if (p.prefab.name != prefabName)
					continue;
				Transform inst = null;
				while (p.despawned.Count > 0 && inst == null)
				{
					inst = p.despawned[p.despawned.Count - 1];
					p.despawned.RemoveAt(p.despawned.Count - 1);
				}
				if (inst == null)
					inst = NewInstance(p);
				p.spawned.Add(inst);
				inst.gameObject.SetActive(true);
				return inst;
			}
			throw new KeyNotFoundException("SpawnPool " + name + " has no prefab named " + prefabName);
		}
	}
}
