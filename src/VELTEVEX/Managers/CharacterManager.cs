/*
 * Creates character views from the pool named "SpawnPool (Character)", parents them under the
 * object tagged CharacterParent, and returns them to that pool. Init must run before any spawn or
 * despawn, because it fills both fields; without it the first call throws NullReferenceException.
 * Each public Spawn method passes its prefab-name constant to the private Spawn, which resets the
 * local transform, and then returns the named view component from the instance. Despawn hands the
 * instance back to the pool with an optional delay.
 */
using VELTEVEX.Views;
using PathologicalGames;
using UnityEngine;

namespace VELTEVEX.Managers
{
    public class CharacterManager : MonoBehaviour
    {
        // Character Spawn Pool
        private SpawnPool _characterSpawnPool;
        private GameObject _characterParent;

        // Character Prefab Name
        public const string EnemyViewPrefab = "EnemyView";
        public const string ElementBossEnemyViewPrefab = "ElementBossEnemyView";
        public const string StandbyEnemyViewPrefab = "StandbyEnemyView";
        public const string StaticStandbyEnemyViewPrefab = "StaticStandbyEnemyView";
        public const string PlayerViewPrefab = "PlayerView";
        public const string TreasureChestViewPrefab = "TreasureChestView";
        public const string SalesmanViewPrefab = "SalesmanView";
        public const string BonusmanViewPrefab = "BonusmanView";

        public void Init()
        {
            // The pool must already be registered under this exact name when Init runs, since the
            // lookup is by name.
            _characterSpawnPool = PoolManager.Pools["SpawnPool (Character)"];
            // FindGameObjectWithTag returns null when no object carries the tag, and each spawn
            // method would then throw on _characterParent.transform.
            _characterParent = GameObject.FindGameObjectWithTag("CharacterParent");
        }

        // Spawn with prefab name
        private GameObject Spawn(string prefabName, Transform parent = null)
        {
            // Spawn + adjust transform
            GameObject spawnGameObject = _characterSpawnPool.Spawn(prefabName, parent).gameObject;
            // A pooled instance is reused, so this resets it to the parent's origin with no
            // rotation and unit scale, whatever it held when it was last despawned.
            spawnGameObject.transform.localPosition = Vector3.zero;
            spawnGameObject.transform.localRotation = Quaternion.identity;
            spawnGameObject.transform.localScale = Vector3.one;

            return spawnGameObject;
        }

        // Spawn with prefab
        private GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            // Spawn + adjust transform
            GameObject spawnGameObject = _characterSpawnPool.Spawn(prefab, parent).gameObject;
            // Same transform reset as the name-based overload, for callers that pass a prefab
            // object.
            spawnGameObject.transform.localPosition = Vector3.zero;
            spawnGameObject.transform.localRotation = Quaternion.identity;
            spawnGameObject.transform.localScale = Vector3.one;

            return spawnGameObject;
        }

        // DeSpawn
        public void Despawn(GameObject objectInstance, float delay = 0f)
        {
            // Moves the instance back under the pool's own transform, so despawned characters
            // leave the character parent; delay is in seconds.
            _characterSpawnPool.Despawn(objectInstance.transform, delay, _characterSpawnPool.transform);
        }

        // Spawn EnemyView
        public EnemyView SpawnEnemyView()
        {
            GameObject spawnGameObject = Spawn(EnemyViewPrefab, _characterParent.transform);
            // GetComponent returns null if the prefab lacks the component, so callers get null
            // rather than an exception.
            return spawnGameObject.GetComponent<EnemyView>();
        }

        // Spawn ElementBossEnemyView
        public ElementBossEnemyView SpawnElementBossEnemyView()
        {
            GameObject spawnGameObject = Spawn(ElementBossEnemyViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<ElementBossEnemyView>();
        }

        // Spawn StandbyEnemyView
        public StandbyEnemyView SpawnStandbyEnemyView()
        {
            GameObject spawnGameObject = Spawn(StandbyEnemyViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<StandbyEnemyView>();
        }

        // Spawn StaticStandbyEnemyView
        public StaticStandbyEnemyView SpawnStaticStandbyEnemyView()
        {
            GameObject spawnGameObject = Spawn(StaticStandbyEnemyViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<StaticStandbyEnemyView>();
        }

        // Spawn PlayerView
        public PlayerView SpawnPlayerView()
        {
            GameObject spawnGameObject = Spawn(PlayerViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<PlayerView>();
        }

        // Spawn TreasureChestView
        public TreasureChestView SpawnTreasureChestView()
        {
            GameObject spawnGameObject = Spawn(TreasureChestViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<TreasureChestView>();
        }

        // Spawn SalesmanView
        public SalesmanView SpawnSalesmanView()
        {
            GameObject spawnGameObject = Spawn(SalesmanViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<SalesmanView>();
        }

        // Spawn BonusmanView
        public BonusmanView SpawnBonusmanView()
        {
            GameObject spawnGameObject = Spawn(BonusmanViewPrefab, _characterParent.transform);
            return spawnGameObject.GetComponent<BonusmanView>();
        }
    }
}
