// Stand-in for PoolManager (Path-o-logical Games): spawn pools that reuse instances. Not the real PoolManager.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	// Pools by name; destroyed pools drop out.
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool Create(string poolName)
		{
			var pool = new GameObject(poolName).AddComponent<SpawnPool>();
			pool.poolName = poolName;
			pools[poolName] = pool;
			return pool;
		}

		public bool TryGetValue(string poolName, out SpawnPool pool)
		{
			if (pools.TryGetValue(poolName, out pool) && pool != null) return true;
			pools.Remove(poolName);
			pool = null;
			return false;
		}

		public bool ContainsKey(string poolName) => TryGetValue(poolName, out _);
		public SpawnPool this[string poolName] => TryGetValue(poolName, out var p) ? p : throw new KeyNotFoundException("No SpawnPool named " + poolName);

		internal void Add(SpawnPool pool) { if (!ContainsKey(pool.poolName)) pools[pool.poolName] = pool; }
		internal void Remove(SpawnPool pool) { if (pools.TryGetValue(pool.poolName, out var p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName); }
	}

	[Serializable]
	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount;
		public bool limitInstances;
		public int limitAmount = 100;
		public bool limitFIFO;            // at the limit, the oldest spawned instance is taken back and reused
		public int extraInstancesWhileBusy; // kept as set; instances are made whenever none is free

		[NonSerialized] internal SpawnPool spawnPool;
		[NonSerialized] internal readonly List<Transform> spawned = new List<Transform>();
		[NonSerialized] internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool() { }
		public PrefabPool(Transform prefab) { this.prefab = prefab; }

		public int totalCount { get { Prune(); return spawned.Count + despawned.Count; } }
		internal void Prune() { spawned.RemoveAll(t => t == null); despawned.RemoveAll(t => t == null); }

		internal Transform Make(Vector3 pos, Quaternion rot)
		{
			var t = UnityEngine.Object.Instantiate(prefab, pos, rot);
			t.parent = spawnPool.transform;
			return t;
		}
	}

	// prefabPools by prefab name; Add(PrefabPool) creates the prefab pool in its SpawnPool.
	public class PrefabPoolsDict : Dictionary<string, PrefabPool>
	{
		internal SpawnPool owner;
		public void Add(PrefabPool prefabPool) { owner.CreatePrefabPool(prefabPool); }
	}

	public sealed class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		// Prefab pools set up in the scene (the inspector's list); they are created on Awake.
		public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

		PrefabPoolsDict pools;
		public PrefabPoolsDict prefabPools { get { if (pools == null) pools = new PrefabPoolsDict { owner = this }; return pools; } }

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
			PoolManager.Pools.Add(this);
			foreach (var pp in _perPrefabPoolOptions) CreatePrefabPool(pp);
		}

		void OnDestroy() { PoolManager.Pools.Remove(this); }

		public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
		{
			if (prefabPools.TryGetValue(prefabPool.prefab.name, out var existing)) return existing;
			prefabPool.spawnPool = this;
			prefabPools[prefabPool.prefab.name] = prefabPool;
			int n = prefabPool.limitInstances ? Math.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
			for (int i = 0; i < n; i++)
			{
				var t = prefabPool.Make(transform.position, transform.rotation);
				t.gameObject.SetActive(false);
				prefabPool.despawned.Add(t);
			}
			return prefabPool;
		}

		// Live spawned instances.
		public int Count
		{
			get
			{
				int n = 0;
				foreach (var pp in prefabPools.Values) { pp.Prune(); n += pp.spawned.Count; }
				return n;
			}
		}

		public bool IsSpawned(Transform instance)
		{
			foreach (var pp in prefabPools.Values) if (pp.spawned.Contains(instance)) return true;
			return false;
		}

		public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity, null);
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);
		public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);
		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot, null);
		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) => Spawn(prefab.transform, pos, rot, parent);
		public Transform Spawn(string prefabName) => Spawn(prefabName, Vector3.zero, Quaternion.identity);
		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			if (prefabPools.TryGetValue(prefabName, out var pp)) return Spawn(pp.prefab, pos, rot, null);
			Debug.LogWarning("SpawnPool " + poolName + ": no prefab pool named " + prefabName);
			return null;
		}

		// Returns null when a limited prefab pool is full.
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			if (!prefabPools.TryGetValue(prefab.name, out var pp)) pp = CreatePrefabPool(new PrefabPool(prefab));
			pp.Prune();
			Transform inst;
			if (pp.despawned.Count > 0)
			{
				inst = pp.despawned[0];
				pp.despawned.RemoveAt(0);
			}
			else if (pp.limitInstances && pp.spawned.Count >= pp.limitAmount)
			{
				if (!pp.limitFIFO || pp.spawned.Count == 0) return null;
				inst = pp.spawned[0];
				Despawn(inst);
				pp.despawned.Remove(inst);
			}
			else inst = pp.Make(pos, rot);

			pp.spawned.Add(inst);
			inst.parent = parent != null ? parent : transform;
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance) => Despawn(instance, transform);

		void Despawn(Transform instance, Transform parent)
		{
			if (instance == null) return; // destroyed meanwhile: Prune drops it
			foreach (var pp in prefabPools.Values)
			{
				if (!pp.spawned.Remove(instance)) continue;
				instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
				instance.gameObject.SetActive(false);
				instance.parent = parent;
				pp.despawned.Add(instance);
				return;
			}
			Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
		}

		public void Despawn(Transform instance, float seconds) => Despawn(instance, seconds, transform);

		// After the delay (scaled time), despawns the instance, if still spawned, and parents it under parent.
		public void Despawn(Transform instance, float seconds, Transform parent) { StartCoroutine(DespawnLater(instance, seconds, parent)); }

		IEnumerator DespawnLater(Transform instance, float seconds, Transform parent)
		{
			yield return new WaitForSeconds(seconds);
			if (instance != null && IsSpawned(instance)) Despawn(instance, parent);
		}
	}
}
