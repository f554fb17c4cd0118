// Stand-in for PoolManager (PathologicalGames): named pools of prefabs whose instances are cloned once and reused after despawning.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    // The pools in the scene, by name.
    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
    }

    // A pool registers itself under poolName (its GameObject's name when empty) when it awakes.
    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        // The prefabs that Spawn(name) knows, by name; Spawn(prefab) adds its prefab.
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        private readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();
        private readonly List<Transform> _spawned = new List<Transform>();
        private readonly List<Transform> _despawned = new List<Transform>();

        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools[poolName] = this;
        }

        private void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && (object)registered == this)
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        public Transform Spawn(string prefabName, Transform parent) { return Spawn(prefabs[prefabName], parent); }

        public Transform Spawn(GameObject prefab, Transform parent) { return Spawn(prefab.transform, parent); }

        // A despawned instance of the prefab comes back active; otherwise a new clone is made.
        public Transform Spawn(Transform prefab, Transform parent)
        {
            prefabs[prefab.name] = prefab;
            _despawned.RemoveAll(i => i == null);
            Transform instance = _despawned.Find(i => _prefabOf[i] == prefab);
            if (instance != null)
            {
                _despawned.Remove(instance);
            }
            else
            {
                instance = Object.Instantiate(prefab);
                _prefabOf[instance] = prefab;
                instance.name = prefab.name + _prefabOf.Count.ToString("000");
            }
            instance.SetParent(parent != null ? parent : transform);
            instance.gameObject.SetActive(true);
            _spawned.Add(instance);
            return instance;
        }

        // Deactivates the instance and puts it under parent (the pool when null), after the given
        // seconds of scaled time; not if it was deactivated meanwhile.
        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            if (seconds > 0f)
            {
                StartCoroutine(DespawnAfter(instance, seconds, parent));
                return;
            }
            if (!_spawned.Remove(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " is not spawned by this pool.");
                return;
            }
            _despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform);
        }

        private IEnumerator DespawnAfter(Transform instance, float seconds, Transform parent)
        {
            GameObject go = instance.gameObject;
            while (seconds > 0f)
            {
                yield return null;
                if (go == null || !go.activeInHierarchy)
                {
                    yield break;
                }
                seconds -= Time.deltaTime;
            }
            Despawn(instance, 0f, parent);
        }
    }
}
