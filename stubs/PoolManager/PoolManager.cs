// Stand-in for PathologicalGames' PoolManager (PoolManager 5.x library): PoolManager.Pools holds the spawn pools
// by name; Create adds a SpawnPool to the given object.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// A new pool named poolName on the owner object (its transform is the pool's group), or null when a
        /// living pool of that name exists already.
        /// </summary>
        public SpawnPool Create(string poolName, GameObject owner)
        {
            SpawnPool existing;
            if (pools.TryGetValue(poolName, out existing) && Alive(existing))
            {
                Debug.LogError("A pool with the name '" + poolName + "' already exists");
                return null;
            }
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return pools.TryGetValue(poolName, out pool) && Alive(pool);
        }

        private static bool Alive(SpawnPool pool)
        {
            return pool != null && pool.gameObject != null;
        }

        public SpawnPool this[string poolName]
        {
            get { return pools[poolName]; }
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out current) && current == (object)pool) pools.Remove(pool.poolName);
        }
    }
}
