// Small replacement for PathologicalGames' PoolManager: named SpawnPools that keep despawned
// instances (deactivated) and hand them out again on Spawn, instantiating the prefab otherwise.
// A pool is made with PoolManager.Pools.Create(name) and its prefabs are added with
// CreatePrefabPool(new PrefabPool(prefab)), as the scene does in the real asset.
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key] {
            get {
                SpawnPool pool;
                if (!_pools.TryGetValue(key, out pool))
                    throw new KeyNotFoundException(string.Format("A Pool with the name '{0}' not found.", key));
                return pool;
            }
        }

        /// <summary>Creates a GameObject named poolName + "Pool" holding a new SpawnPool.</summary>
        public SpawnPool Create(string poolName)
        {
            var owner = new GameObject(poolName + "Pool");
            var pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            _pools[poolName] = pool;
            return pool;
        }

        public bool ContainsKey(string poolName)
        {
            return _pools.ContainsKey(poolName);
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (pool.poolName != null && _pools.TryGetValue(pool.poolName, out current) && current == (object)pool)
                _pools.Remove(pool.poolName);
        }
    }

    /// <summary>One prefab a pool can spawn; instances are found by the prefab's name.</summary>
    public class PrefabPool
    {
        public Transform prefab;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly Dictionary<string, Transform> _prefabs = new Dictionary<string, Transform>();
        private readonly Dictionary<Transform, List<Transform>> _despawned = new Dictionary<Transform, List<Transform>>();
        // Spawned instance -> its prefab; the count tells one spawn of an instance from the next.
        private readonly Dictionary<Transform, Transform> _spawned = new Dictionary<Transform, Transform>();
        private readonly Dictionary<Transform, int> _spawnCount = new Dictionary<Transform, int>();

        public Transform group { get { return transform; } }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            _prefabs[prefabPool.prefab.name] = prefabPool.prefab;
            if (!_despawned.ContainsKey(prefabPool.prefab))
                _despawned[prefabPool.prefab] = new List<Transform>();
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform prefab;
            if (!_prefabs.TryGetValue(prefabName, out prefab))
                throw new KeyNotFoundException(string.Format("SpawnPool {0}: no prefab named '{1}'.", poolName, prefabName));
            return Spawn(prefab, pos, rot);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            List<Transform> free;
            if (!_despawned.TryGetValue(prefab, out free)) {
                free = new List<Transform>();
                _despawned[prefab] = free;
            }

            // Instances destroyed with their scene are dropped.
            free.RemoveAll(t => t == null);
            Transform instance;
            if (free.Count > 0) {
                instance = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            } else {
                instance = Object.Instantiate(prefab, pos, rot);
                // In PoolManager, a new instance is renamed with a three-digit count after the
                // prefab's name ("Coin" gives "Coin001"). This stub gives every instance the
                // prefab's exact name.
                instance.name = prefab.name;
                instance.SetParent(group);
            }

            instance.position = pos;
            instance.rotation = rot;
            _spawned[instance] = prefab;
            int count;
            _spawnCount.TryGetValue(instance, out count);
            _spawnCount[instance] = count + 1;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public bool IsSpawned(Transform instance)
        {
            return instance != null && _spawned.ContainsKey(instance);
        }

        public void Despawn(Transform instance)
        {
            Transform prefab;
            if (instance == null || !_spawned.TryGetValue(instance, out prefab)) {
                Debug.LogWarning(string.Format("SpawnPool {0}: {1} is not spawned by this pool.", poolName, instance));
                return;
            }

            _spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(group);
            _despawned[prefab].Add(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (seconds <= 0f) {
                Despawn(instance);
                return;
            }
            int count;
            _spawnCount.TryGetValue(instance, out count);
            Timing.RunCoroutine(_DespawnAfter(instance, count, seconds));
        }

        private IEnumerator<float> _DespawnAfter(Transform instance, int spawnCount, float seconds)
        {
            yield return Timing.WaitForSeconds(seconds);
            int count;
            // Skipped when the instance was despawned (and perhaps spawned again) meanwhile.
            if (IsSpawned(instance) && _spawnCount.TryGetValue(instance, out count) && count == spawnCount)
                Despawn(instance);
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }
    }
}
