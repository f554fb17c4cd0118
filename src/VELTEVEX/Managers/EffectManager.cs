/*
 * Creates attack, skill and other visual effects from the pool named "SpawnPool (TowerEffect)",
 * normally under the object tagged EffectParent, and returns them to that pool. Init must run
 * first. Attack and skill spawns move the caller's firePoint to the offset stored on the spawned
 * component, mirroring x when flip is set. They then place the effect at the firePoint's world
 * position and rotation. The general effect methods despawn on their own: an EffectAnimator in the
 * children gets a callback that despawns the instance, and without one the instance is despawned
 * after 0.4 seconds.
 */
using VELTEVEX.Settings;
using VELTEVEX.Views;
using PathologicalGames;
using UnityEngine;

namespace VELTEVEX.Managers
{
    public class EffectManager : MonoBehaviour
    {
        public delegate void Callback();

        // Effect Pool
        private GameObject _effectParent;
        private SpawnPool _effectSpawnPool;

        public void Init()
        {
            _effectParent = GameObject.FindGameObjectWithTag("EffectParent");
            _effectSpawnPool = PoolManager.Pools["SpawnPool (TowerEffect)"];
        }

        // Spawn TowerAttack with prefab name
        private GameObject Spawn(string prefabName, Transform parent = null)
        {
            // Resets the reused instance to the parent's origin; callers then overwrite the
            // position they need.
            GameObject spawnGameObject = _effectSpawnPool.Spawn(prefabName, parent).gameObject;
            spawnGameObject.transform.localPosition = Vector3.zero;
            spawnGameObject.transform.localRotation = Quaternion.identity;
            spawnGameObject.transform.localScale = Vector3.one;
            return spawnGameObject;
        }

        // Spawn Effect with prefab
        private GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            GameObject spawnGameObject = _effectSpawnPool.Spawn(prefab, parent).gameObject;
            spawnGameObject.transform.localPosition = Vector3.zero;
            spawnGameObject.transform.localRotation = Quaternion.identity;
            spawnGameObject.transform.localScale = Vector3.one;

            return spawnGameObject;
        }

        // DeSpawn
        public void Despawn(GameObject objectInstance, float delay = 0f)
        {
            // Returns the instance under the pool's transform after delay seconds.
            _effectSpawnPool.Despawn(objectInstance.transform, delay, _effectSpawnPool.transform);
        }

        // Spawn Attack
        public TowerAttack SpawnTowerAttack(string towerAttackPrefabName, Transform firePoint, bool flip, bool isBack)
        {
            // Adjust pool bullet transform
            GameObject spawnGameObject = Spawn(towerAttackPrefabName, _effectParent.transform);
            // The prefab must carry TowerAttack; otherwise this is null and reading its offsets
            // below throws.
            TowerAttack towerAttack = spawnGameObject.GetComponent<TowerAttack>();

            // isBack picks FirePointOffsetBack instead of FirePointOffset; flip negates only x,
            // e.g. (0.5, 1, 0) becomes (-0.5, 1, 0).
            if (isBack)
            {
                firePoint.localPosition = (flip) ? new Vector3(-towerAttack.FirePointOffsetBack.x, towerAttack.FirePointOffsetBack.y, towerAttack.FirePointOffsetBack.z) : towerAttack.FirePointOffsetBack;
            }
            else
            {
                firePoint.localPosition = (flip) ? new Vector3(-towerAttack.FirePointOffset.x, towerAttack.FirePointOffset.y, towerAttack.FirePointOffset.z) : towerAttack.FirePointOffset;
            }
            // The firePoint's local position was set just above, so its world position already
            // includes the chosen offset; the firePoint keeps that offset after the call.
            spawnGameObject.transform.position = firePoint.position;
            spawnGameObject.transform.rotation = firePoint.rotation;

            return towerAttack;
        }

        // Spawn Skill
        public TowerSkillEffect SpawnTowerSkill(string towerSkillPrefabName, Transform firePoint, bool flip, bool isBack)
        {
            // Adjust pool bullet transform
            GameObject spawnGameObject = Spawn(towerSkillPrefabName, _effectParent.transform);
            TowerSkillEffect towerSkillEffect = spawnGameObject.GetComponent<TowerSkillEffect>();

            // Same offset selection as SpawnTowerAttack, but read from the TowerSkillEffect
            // component.
            if (isBack)
            {
                firePoint.localPosition = (flip) ? new Vector3(-towerSkillEffect.FirePointOffsetBack.x, towerSkillEffect.FirePointOffsetBack.y, towerSkillEffect.FirePointOffsetBack.z) : towerSkillEffect.FirePointOffsetBack;
            }
            else
            {
                firePoint.localPosition = (flip) ? new Vector3(-towerSkillEffect.FirePointOffset.x, towerSkillEffect.FirePointOffset.y, towerSkillEffect.FirePointOffset.z) : towerSkillEffect.FirePointOffset;
            }
            spawnGameObject.transform.position = firePoint.position;
            spawnGameObject.transform.rotation = firePoint.rotation;

            return towerSkillEffect;
        }

        public EnemyAttack SpawnEnemyAttack(string enemyAttackPrefabName, Transform firePoint, bool flip)
        {
            // Adjust pool bullet transform
            GameObject spawnGameObject = Spawn(enemyAttackPrefabName, _effectParent.transform);            
            EnemyAttack enemyAttack = spawnGameObject.GetComponent<EnemyAttack>();            
            // Enemy attacks have a single offset with no back variant; only x is mirrored when
            // flip is set.
            firePoint.localPosition = (flip) ? new Vector3(-enemyAttack.FirePointOffset.x, enemyAttack.FirePointOffset.y, enemyAttack.FirePointOffset.z) : enemyAttack.FirePointOffset;            
            spawnGameObject.transform.position = firePoint.position;
            spawnGameObject.transform.rotation = firePoint.rotation;

            // Looks up the same component again and returns it.
            return spawnGameObject.GetComponent<EnemyAttack>();
        }

        public EnemySkillEffect SpawnEnemySkill(string enemySkillPrefabName, Transform firePoint, bool flip)
        {
            GameObject spawnGameObject = Spawn(enemySkillPrefabName, _effectParent.transform);

            // Adjust Position
            EnemySkillEffect enemySkillEffect = spawnGameObject.GetComponent<EnemySkillEffect>();
            // Same single-offset placement as SpawnEnemyAttack, using EnemySkillEffect.
            firePoint.localPosition = (flip) ? new Vector3(-enemySkillEffect.FirePointOffset.x, enemySkillEffect.FirePointOffset.y, enemySkillEffect.FirePointOffset.z) : enemySkillEffect.FirePointOffset;
            spawnGameObject.transform.position = firePoint.position;
            spawnGameObject.transform.rotation = firePoint.rotation;

            return spawnGameObject.GetComponent<EnemySkillEffect>();
        }

        public PlayerSkillEffect SpawnPlayerSkill(string playerSkillPrefabName, Vector3 worldPosition)
        {
            GameObject spawnGameObject = Spawn(playerSkillPrefabName, _effectParent.transform);
            // Only the world position is set, with no firePoint and no despawn here.
            spawnGameObject.transform.position = worldPosition;
            return spawnGameObject.GetComponent<PlayerSkillEffect>();
        }

        public void SpawnCannotCastSkillEffect(Vector3 worldPosition)
        {
            // A prefab named "CannotCastSkill" must exist in the effect pool.
            GameObject effectGameObject = Spawn("CannotCastSkill", _effectParent.transform);
            effectGameObject.transform.position = worldPosition;
            effectGameObject.transform.localScale = Vector3.one;
            // Listen to animation finish event for despwan
            var animator = effectGameObject.GetComponentInChildren<EffectAnimator>();
            // Without an EffectAnimator, nothing in this method despawns the instance; there is no
            // timed fallback here.
            if (animator != null)
            {
                // The lambda captures this effectGameObject, so the callback despawns this
                // instance.
                effectGameObject.GetComponentInChildren<EffectAnimator>().Init(() => Despawn(effectGameObject, 0f));
            }
        }

        public void SpawnEffect(GameObject effectPrefab, Vector3 worldPosition, int sortingOrder = -1)
        {
            GameObject effectGameObject = Spawn(effectPrefab, _effectParent.transform);
            effectGameObject.transform.position = worldPosition;
            effectGameObject.transform.localScale = Vector3.one;

            // The default of -1 leaves sorting untouched; 0 or above is written to the first
            // Renderer found on the object or its children.
            if (sortingOrder >= 0)
            {
                // Set sorting order for UI
                // Find renderer
                var renderer = effectGameObject.GetComponentInChildren<Renderer>();
                if (renderer != null)
                {
                    renderer.sortingOrder = sortingOrder;
                }
            }

            // Listen to animation finish event for despwan
            var animator = effectGameObject.GetComponentInChildren<EffectAnimator>();
            if (animator != null)
            {
                effectGameObject.GetComponentInChildren<EffectAnimator>().Init(() => Despawn(effectGameObject, 0f));
            }
            else
            {
                // With no animator to signal completion, the effect is returned to the pool after
                // a fixed 0.4 seconds.
                Despawn(effectGameObject, 0.4f);
            }
        }

        // Also return gameobject
        public GameObject SpawnEffect(GameObject effectPrefab, Transform parent, Vector3 offsetPosition, bool autoDespawn = true)
        {
            // Parents under the caller's transform instead of EffectParent, and offsetPosition is
            // applied in that parent's local space.
            GameObject effectGameObject = Spawn(effectPrefab, parent.transform);
            effectGameObject.transform.localPosition = offsetPosition;
            effectGameObject.transform.localScale = Vector3.one;
            // Listen to animation finish event for despwan
            var animator = effectGameObject.GetComponentInChildren<EffectAnimator>();
            // With autoDespawn false the caller owns the returned instance and must pass it to
            // Despawn.
            if (autoDespawn)
            {
                if (animator != null)
                {
                    effectGameObject.GetComponentInChildren<EffectAnimator>().Init(() => Despawn(effectGameObject, 0f));
                }
                else
                {
                    Despawn(effectGameObject, 0.4f);
                }
            }

            return effectGameObject;
        }


        public void SpawnEffect(string effectPrefabName, Transform parent, Vector3 offsetPosition)
        {
            // Effect
            GameObject effectGameObject = Spawn(effectPrefabName, parent.transform);
            effectGameObject.transform.localPosition = offsetPosition;
            effectGameObject.transform.localScale = Vector3.one;            
            // Listen to animation finish event for despwan
            var animator = effectGameObject.GetComponentInChildren<EffectAnimator>();
            if (animator != null)
            {
                effectGameObject.GetComponentInChildren<EffectAnimator>().Init(() => Despawn(effectGameObject, 0f));
            }
            else
            {
                Despawn(effectGameObject, 0.4f);
            }
        }
    }
}
