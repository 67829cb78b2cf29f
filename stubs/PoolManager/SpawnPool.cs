// Stand-in for PathologicalGames' SpawnPool and PrefabPool (PoolManager 5.x library): a real pool. Each prefab
// gets a PrefabPool that preloads inactive instances, reuses a despawned one on Spawn (re-activated, so OnEnable
// runs again) or instantiates a new one, and honours its instance limit (FIFO: the oldest spawned instance is
// despawned and reused; otherwise Spawn gives null). Despawn deactivates and returns the instance to the group.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Keeps one PrefabPool per prefab inside a SpawnPool, whose own transform is the group that
    /// despawned instances sit under. Spawn finds or creates the prefab's pool, which preloads
    /// inactive instances when added. It then hands out the oldest despawned instance; at a reached
    /// limit it reuses the oldest spawned one under FIFO, or else gives null; otherwise it
    /// instantiates one named with a three-digit count. Spawned instances are re-parented and
    /// activated, while Despawn deactivates them and returns them to the group. Destroying the
    /// SpawnPool unregisters it from PoolManager.Pools.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        /// <summary>The transform that despawned (and parentless spawned) instances sit under.</summary>
        public Transform group
        {
            get { return transform; }
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null)
            {
                Debug.LogError("Prefab '" + prefabPool.prefab.name + "' is already in SpawnPool '" + poolName + "'");
                return;
            }
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabPool.Preload();
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, group);
        }

        /// <summary>An instance of the prefab at the prefab's position, under parent; a prefab with no pool yet gets one with the defaults.</summary>
        public Transform Spawn(Transform prefab, Transform parent)
        {
            PrefabPool prefabPool = GetPrefabPool(prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                CreatePrefabPool(prefabPool);
            }
            Transform instance = prefabPool.SpawnInstance(prefab.position, prefab.rotation);
            if (instance == null) return null;
            instance.SetParent(parent, true);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool prefabPool in prefabPools)
            {
                if (prefabPool.IsSpawned(instance))
                {
                    prefabPool.DespawnInstance(instance);
                    return;
                }
            }
            Debug.LogError("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null") + " wasn't spawned from this pool");
        }

        public void DespawnAll()
        {
            foreach (PrefabPool prefabPool in prefabPools) prefabPool.DespawnAll();
        }

        private PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (PrefabPool prefabPool in prefabPools)
            {
                if (prefabPool.prefab == prefab) return prefabPool;
            }
            return null;
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;

        internal SpawnPool spawnPool;
        /// <summary>Spawned instances, oldest first.</summary>
        private readonly List<Transform> spawned = new List<Transform>();
        private readonly List<Transform> despawned = new List<Transform>();
        private int made;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        public int totalCount
        {
            get
            {
                Prune();
                return spawned.Count + despawned.Count;
            }
        }

        internal bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }

        internal void Preload()
        {
            int amount = limitInstances ? Mathf.Min(preloadAmount, limitAmount) : preloadAmount;
            while (totalCount < amount) Despawned(Make(prefab.position, prefab.rotation));
        }

        internal Transform SpawnInstance(Vector3 position, Quaternion rotation)
        {
            Prune();
            Transform instance;
            if (despawned.Count > 0)
            {
                instance = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && totalCount >= limitAmount)
            {
                if (!limitFIFO || spawned.Count == 0)
                {
                    Debug.Log("SpawnPool " + spawnPool.poolName + " (" + prefab.name + "): the limit of " + limitAmount + " instances is reached");
                    return null;
                }
                DespawnInstance(spawned[0]);
                instance = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
            }
            else
            {
                instance = Make(position, rotation);
            }
            instance.position = position;
            instance.rotation = rotation;
            spawned.Add(instance);
            return instance;
        }

        internal void DespawnInstance(Transform instance)
        {
            spawned.Remove(instance);
            Despawned(instance);
        }

        internal void DespawnAll()
        {
            foreach (Transform instance in spawned.ToArray()) DespawnInstance(instance);
        }

        private Transform Make(Vector3 position, Quaternion rotation)
        {
            Transform instance = (Transform)Object.Instantiate(prefab, position, rotation);
            made++;
            instance.name = prefab.name + made.ToString("000");
            return instance;
        }

        private void Despawned(Transform instance)
        {
            if (instance == null) return;
            instance.gameObject.SetActive(false);
            instance.SetParent(spawnPool.group, true);
            despawned.Add(instance);
        }

        /// <summary>Forgets instances destroyed from outside the pool (with a parent they were spawned under).</summary>
        private void Prune()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }
    }
}
