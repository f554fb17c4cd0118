/*
 * Spawns pooled UI popovers and animated feedback effects (currency pickups, damage numbers,
 * level-up and slot-match particles), then returns them to the same pool when their DOTween
 * animations end. Init must run first, because it looks up the target icons, the popover parent
 * objects, the pool and both cameras that the other methods read. Effects triggered at a 3D point
 * are projected through the main camera's viewport into the UI camera's world space, reparented
 * under a popover parent, and flown toward a HUD icon, which pulses when they arrive. Most tweens
 * run on unscaled time, so they keep playing while Time.timeScale is zero; the damage number
 * tweens do not. Optional callbacks run right after the effect is despawned.
 */
using DG.Tweening;
using VELTEVEX.Views;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Managers
{
    public class PopoverManager : MonoBehaviour
    {
        /// <summary>
        /// Tagged HUD icons that the fly-in effects target and pulse. They are found once in Init,
        /// and each icon's position is read when an animation is built.
        /// </summary>
        private GameObject _gemIcon;
        private GameObject _orbIcon;
        private GameObject _eventIcon;
        private GameObject _powerStoneIcon;

        /// <summary>
        /// Containers the spawned popovers and effects are parented under. The enemy container also
        /// holds every world-triggered currency and damage effect, and DamageEffect compares
        /// against it to tell whether an instance is still live.
        /// </summary>
        private GameObject _playerPopoverParent;
        private GameObject _enemyPopoverParent;
        private GameObject _towerPopoverParent;
        private GameObject _transitionPopoverParent;

        /// <summary>
        /// The one pool that every spawn and despawn in this class goes through, looked up by name
        /// in Init.
        /// </summary>
        private SpawnPool _effectSpawnPool;

        /// <summary>
        /// _mainCamera projects gameplay positions to viewport space, and _uiCamera turns that
        /// viewport point back into a UI world position.
        /// </summary>
        private Camera _mainCamera;
        private Camera _uiCamera;

        /// <summary>
        /// Prefab names passed to the pool by name, so each must match a prefab the popover pool
        /// can spawn.
        /// </summary>
        public const string PlayerPopoverPrefab = "PlayerPopover";
        public const string EnemyPopoverPrefab = "EnemyPopover";
        public const string TowerPopoverPrefab = "TowerPopover";
        public const string TowerLevelUpEffectPrefab = "TowerLevelUpEffect";
        public const string EarnGemEffectPrefab = "EarnGemEffect";
        public const string EarnOrbEffectPrefab = "EarnOrbEffect";
        public const string DamageEffectPrefab = "DamageEffect";
        public const string EarnUltraStoneEffectPrefab = "EarnUltraStoneEffect";
        public const string EarnPowerStoneEffectPrefab = "EarnPowerStoneEffect";
        public const string UISlotMatchEffect = "UISlotMatchEffect";

        /// <summary>
        /// Shows or hides all tower popovers at once by toggling their shared parent. It does
        /// nothing if Init has not run or no object carries the tag.
        /// </summary>
        public void TurnOnTowerPopoverParent(bool on)
        {
            if (_towerPopoverParent != null)
            {
                _towerPopoverParent.gameObject.SetActive(on);
            }
        }

        /// <summary>
        /// Must run before any spawn call, since the other methods dereference these fields.
        /// FindGameObjectWithTag returns null when no active object has the tag, so a missing icon
        /// or parent only fails later when a method uses it. A missing camera object makes
        /// GetComponent throw here in Init.
        /// </summary>
        public void Init()
        {
            _gemIcon = GameObject.FindGameObjectWithTag("GemIcon");
            _orbIcon = GameObject.FindGameObjectWithTag("OrbIcon");
            _eventIcon = GameObject.FindGameObjectWithTag("EventIcon");
            _powerStoneIcon = GameObject.FindGameObjectWithTag("PowerStoneIcon");

            _playerPopoverParent = GameObject.FindGameObjectWithTag("PlayerPopoverParent");
            _enemyPopoverParent = GameObject.FindGameObjectWithTag("EnemyPopoverParent");
            _towerPopoverParent = GameObject.FindGameObjectWithTag("TowerPopoverParent");
            _transitionPopoverParent = GameObject.FindGameObjectWithTag("TransitionPopoverParent");

            _effectSpawnPool = PoolManager.Pools["SpawnPool (Popover)"];
            _mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
            _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        }

        /// <summary>
        /// Pooled instances come back with whatever transform they had on their last use, so the
        /// local position, rotation and scale are reset after spawning under the given parent (or
        /// none).
        /// </summary>
        private GameObject Spawn(string prefabName, Transform parent = null)
        {
            var objectInstance = _effectSpawnPool.Spawn(prefabName, parent).gameObject;
            objectInstance.transform.localPosition = Vector3.zero;
            objectInstance.transform.localRotation = Quaternion.identity;
            objectInstance.transform.localScale = Vector3.one;
            return objectInstance;
        }

        /// <summary>
        /// Same transform reset as the name-based overload, for callers that hold a prefab
        /// reference instead of a name.
        /// </summary>
        private GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            var objectInstance = _effectSpawnPool.Spawn(prefab, parent).gameObject;
            objectInstance.transform.localPosition = Vector3.zero;
            objectInstance.transform.localRotation = Quaternion.identity;
            objectInstance.transform.localScale = Vector3.one;
            return objectInstance;
        }

        /// <summary>
        /// Returns the instance to the pool after delay seconds and passes the pool's own transform
        /// as the parent to move it under. DamageEffect relies on that reparenting to recognise an
        /// instance that has already been despawned.
        /// </summary>
        public void Despawn(GameObject objectInstance, float delay = 0.0f)
        {
            _effectSpawnPool.Despawn(objectInstance.transform, delay, _effectSpawnPool.transform);
        }

        /// <summary>
        /// Each popover spawner returns the view component of a fresh pooled instance under its
        /// matching container. Nothing in this class despawns popovers, so the caller hands the
        /// GameObject back through Despawn.
        /// </summary>
        public PlayerPopover SpawnPlayerPopover()
        {
            var popoverGameObject = Spawn(PlayerPopoverPrefab, _playerPopoverParent.transform);
            return popoverGameObject.GetComponent<PlayerPopover>();
        }

        public TowerPopover SpawnTowerPopover()
        {
            var popoverGameObject = Spawn(TowerPopoverPrefab, _towerPopoverParent.transform);
            return popoverGameObject.GetComponent<TowerPopover>();
        }

        public EnemyPopover SpawnEnemyPopover()
        {
            var popoverGameObject = Spawn(EnemyPopoverPrefab, _enemyPopoverParent.transform);
            return popoverGameObject.GetComponent<EnemyPopover>();
        }

        /// <summary>
        /// Plays a particle burst attached to a tower popover, starting each
        /// UnscaledTimeParticleSystem found anywhere under the effect, and despawns it after 0.6
        /// seconds of unscaled time.
        /// </summary>
        public void SpawnTowerLevelUpEffect(Transform towerPopover)
        {
            var effectGameObject = Spawn(TowerLevelUpEffectPrefab, towerPopover);
            // Adjust the effect
            effectGameObject.transform.localEulerAngles = Vector3.zero;
            effectGameObject.transform.localPosition = Vector3.zero;
            effectGameObject.transform.localScale = Vector3.one;
            UnscaledTimeParticleSystem[] particleSystems = effectGameObject.GetComponentsInChildren<UnscaledTimeParticleSystem>();
            foreach (var item in particleSystems)
            {
                item.Play();
            }
            // The scale is already one, so this tween changes nothing visible and only works as a
            // 0.6 second unscaled timer. The null check skips the despawn if the instance has been
            // destroyed in the meantime.
            effectGameObject.transform.DOScale(1.0f, 0.6f).SetUpdate(true).OnComplete(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                }
            });
        }

        public void SpawnSlotMatchEffect(Transform slot)
        {
            var effectGameObject = Spawn(UISlotMatchEffect, slot);
            // The effect sits 128 units along the slot's local negative z and starts at scale 100
            // relative to the slot.
            effectGameObject.transform.localPosition = new Vector3(0, 0, -128f);
            effectGameObject.transform.localScale = Vector3.one * 100f;
            UnscaledTimeParticleSystem[] particleSystems = effectGameObject.GetComponentsInChildren<UnscaledTimeParticleSystem>();
            foreach (var item in particleSystems)
            {
                item.Play();
            }
            // Shrinks from scale 100 to 80 over 0.6 unscaled seconds, then despawns.
            effectGameObject.transform.DOScale(80f, 0.6f).SetUpdate(true).OnComplete(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                }
            });
        }

        /// <summary>
        /// Parameterless notification that the effect methods use to report that their effect has
        /// finished.
        /// </summary>
        public delegate void Callback();

        /// <summary>
        /// Gem variant of UIEarnCurrencyEffect. No camera conversion happens on this path, so
        /// uiPosition must already be a world position in the parent's UI space.
        /// </summary>
        public void UIEarnGemEffect(Vector3 uiPosition, long amount, Transform parent, Callback callback = null)
        {
            UIEarnCurrencyEffect(EarnGemEffectPrefab, uiPosition, amount, parent, callback);
        }

        /// <summary>
        /// With delay d, the icon fades in after d, rises 5 units from d to d+0.6, and waits until
        /// d+1.0. It then shrinks toward scale 0.6 while flying to the gem icon, taking 1.0s for x
        /// and 1.1s for y, so the finish lasts 1.1s. For d = 0.5 the despawn callback fires at
        /// 2.6s, and the gem icon's pulse to 0.65 and back ends at 3.0s.
        /// </summary>
        public void EarnGemEffect(Vector3 worldPosition, float delay = 0f, Callback callback = null)
        {
            var effectGameObject = Spawn(EarnGemEffectPrefab);
            // Camera
            var viewportPosition = _mainCamera.WorldToViewportPoint(worldPosition);
            // Viewport z is the distance in front of the main camera, and reusing it places the
            // effect at that same depth from the UI camera. Example: a target at the centre of the
            // game view gives viewport (0.5, 0.5, z) and lands at the centre of the UI camera's
            // view.
            var uiWorldPosition = _uiCamera.ViewportToWorldPoint(viewportPosition);
            // Set in parent
            effectGameObject.transform.SetParent(_enemyPopoverParent.transform);
            // Set position
            effectGameObject.transform.position = uiWorldPosition;
            // Get the sprite
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            // SetParent keeps the world transform by default, which rewrites the local scale to
            // offset the parent's scale, so the scale is reset to one afterwards.
            effectGameObject.transform.localScale = Vector3.one;
            // Starts as fully transparent white so the fade runs from alpha 0 to 1, beginning
            // after the same delay as the sequence.
            currencyIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            currencyIcon.DOFade(1.0f, 0.3f).SetDelay(delay).SetUpdate(true);
            currencyIcon.transform.localScale = Vector3.one * 0.5f;
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            // The rise target is computed now from the position just set, five UI units above the
            // spawn point.
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 5f, 0.6f, false).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            var finishSequence = DOTween.Sequence();
            finishSequence.Insert(0f, currencyIcon.transform.DOScale(Vector3.one * 0.6f, 1.0f));
            // The gem icon's position is read here, while the sequence is built, so the flight
            // ends where the icon was at this call even if it moves later.
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveX(_gemIcon.transform.position.x, 1.0f).SetEase(Ease.OutCubic));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveY(_gemIcon.transform.position.y, 1.1f).SetEase(Ease.OutQuad));
            sequence.Append(finishSequence);
            // Despawn after above animation completes
            sequence.AppendCallback(() =>
            {
                // Nulling the captured variable marks the effect as handled. The OnKill handler,
                // which DOTween also fires when the sequence completes normally, then skips a
                // second despawn and a second callback.
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
            // Gem icon animation
            sequence.Append(_gemIcon.transform.DOScale(Vector3.one * 0.65f, 0.2f));
            sequence.Append(_gemIcon.transform.DOScale(Vector3.one * 0.6f, 0.2f));
            // Played on unscaled time, so the flight continues while Time.timeScale is zero.
            sequence.SetUpdate(true).Play();
            sequence.OnKill(() =>
            {
                // Reached with a live effect only when the sequence is killed before the despawn
                // callback. The effect is returned to the pool, the gem icon is set to its resting
                // scale of 0.6, and the callback still runs.
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Restore icon size
                    _gemIcon.transform.localScale = Vector3.one * 0.6f;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
        }

        /// <summary>
        /// Power stone variant of UIEarnCurrencyEffect, with the same requirement that uiPosition
        /// is already in UI world space.
        /// </summary>
        public void UIEarnPowerStoneEffect(Vector3 uiPosition, long amount, Transform parent, Callback callback = null)
        {
            UIEarnCurrencyEffect(EarnPowerStoneEffectPrefab, uiPosition, amount, parent, callback);
        }

        /// <summary>
        /// In-canvas pop-up that never converts through the cameras and never touches a HUD icon.
        /// It starts 15 units above uiPosition, fades in over 0.3s, and rises another 30 units by
        /// 0.6s.
        /// </summary>
        private void UIEarnCurrencyEffect(string prefabName, Vector3 uiPosition, long amount, Transform parent, Callback callback = null)
        {
            var effectGameObject = Spawn(prefabName);
            // Set to parent
            effectGameObject.transform.SetParent(parent);
            // The world position is assigned after reparenting, and the local scale reset undoes
            // the compensation that SetParent applied.
            effectGameObject.transform.position = uiPosition + new Vector3(0f, 15f, 0f);
            effectGameObject.transform.localScale = Vector3.one;
            // Get the sprite
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            currencyIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            currencyIcon.DOFade(1.0f, 0.3f).SetUpdate(true);
            currencyIcon.transform.localScale = Vector3.one * 1.0f;
            // Sequence
            var sequence = DOTween.Sequence();
            // Move position
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 30f, 0.6f, false).SetEase(Ease.OutCubic));
            // Insert places this fade at an absolute 1.0s, after the rise has ended, which
            // stretches the sequence to 1.2s. The appended interval then adds to that end, so the
            // despawn callback runs at 1.8s.
            sequence.Insert(1.0f, currencyIcon.DOFade(0.0f, 0.2f).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.6f);
            sequence.AppendCallback(() =>
            {
                // This path has no OnKill handler, so the despawn and callback happen only when
                // the sequence reaches this point.
                Despawn(effectGameObject, 0f);
                if (callback != null)
                {
                    callback.Invoke();
                }
            });
            sequence.SetUpdate(true).Play();
        }

        /// <summary>
        /// Follows the same timeline and kill handling as EarnGemEffect, but the caller supplies
        /// the prefab name and the icon to fly to and pulse. The pulse assumes the icon rests at
        /// scale 0.6: it grows to 0.65 and settles at 0.6, and OnKill also forces 0.6. An icon with
        /// a different resting scale is therefore left at 0.6.
        /// </summary>
        public void EarnCurrencyEffect(GameObject icon, string prefab, Vector3 worldPosition, float delay = 0f, Callback callback = null)
        {
            var effectGameObject = Spawn(prefab);
            // Camera
            var viewportPosition = _mainCamera.WorldToViewportPoint(worldPosition);
            var uiWorldPosition = _uiCamera.ViewportToWorldPoint(viewportPosition);
            // Set in parent
            effectGameObject.transform.SetParent(_enemyPopoverParent.transform);
            // Set position
            effectGameObject.transform.position = uiWorldPosition;
            // Get the sprite
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            effectGameObject.transform.localScale = Vector3.one;
            currencyIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            currencyIcon.DOFade(1.0f, 0.3f).SetDelay(delay).SetUpdate(true);
            currencyIcon.transform.localScale = Vector3.one * 0.5f;
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 5f, 0.6f, false).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            var finishSequence = DOTween.Sequence();
            finishSequence.Insert(0f, currencyIcon.transform.DOScale(Vector3.one * 0.6f, 1.0f));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveX(icon.transform.position.x, 1.0f).SetEase(Ease.OutCubic));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveY(icon.transform.position.y, 1.1f).SetEase(Ease.OutQuad));
            sequence.Append(finishSequence);
            // Despawn after above animation completes
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
            // Icon animation
            sequence.Append(icon.transform.DOScale(Vector3.one * 0.65f, 0.2f));
            sequence.Append(icon.transform.DOScale(Vector3.one * 0.6f, 0.2f));
            sequence.SetUpdate(true).Play();
            // If the sequence is killed before the despawn callback, this handler returns the
            // effect, sets the caller's icon to 0.6 and runs the callback. Either way the caller's
            // callback runs once.
            sequence.OnKill(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Restore icon size
                    icon.transform.localScale = Vector3.one * 0.6f;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
        }

        /// <summary>
        /// Power stone pickups reuse the generic flight with the power stone HUD icon as the
        /// target, so that icon ends at scale 0.6.
        /// </summary>
        public void EarnPowerStoneEffect(Vector3 worldPosition, float delay = 0f, Callback callback = null)
        {
            EarnCurrencyEffect(_powerStoneIcon, EarnPowerStoneEffectPrefab, worldPosition, delay, callback);
        }

        /// <summary>
        /// Same flight as EarnCurrencyEffect, but it swaps in the given sprite and targets the
        /// event icon, whose resting scale here is one. The icon pulses to 1.05 and back to 1, and
        /// OnKill resets it to one.
        /// </summary>
        public void EarnUltraStoneEffect(Sprite stoneSprite, Vector3 worldPosition, float delay = 0f, Callback callback = null)
        {
            var effectGameObject = Spawn(EarnUltraStoneEffectPrefab);
            // Camera
            var viewportPosition = _mainCamera.WorldToViewportPoint(worldPosition);
            var uiWorldPosition = _uiCamera.ViewportToWorldPoint(viewportPosition);
            // Set in parent
            effectGameObject.transform.SetParent(_enemyPopoverParent.transform);
            // Set position
            effectGameObject.transform.position = uiWorldPosition;
            // Get the sprite
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            effectGameObject.transform.localScale = Vector3.one;
            // The sprite is assigned on every spawn, so a reused instance shows the stone passed
            // to this call.
            currencyIcon.sprite = stoneSprite;
            currencyIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            currencyIcon.DOFade(1.0f, 0.3f).SetDelay(delay).SetUpdate(true);
            currencyIcon.transform.localScale = Vector3.one * 0.5f;
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 5f, 0.6f, false).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            var finishSequence = DOTween.Sequence();
            finishSequence.Insert(0f, currencyIcon.transform.DOScale(Vector3.one * 0.6f, 1.0f));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveX(_eventIcon.transform.position.x, 1.0f).SetEase(Ease.OutCubic));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveY(_eventIcon.transform.position.y, 1.1f).SetEase(Ease.OutQuad));
            sequence.Append(finishSequence);
            // Despawn after above animation completes
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
            // Icon animation
            sequence.Append(_eventIcon.transform.DOScale(Vector3.one * 1.05f, 0.2f));
            sequence.Append(_eventIcon.transform.DOScale(Vector3.one, 0.2f));
            sequence.SetUpdate(true).Play();
            sequence.OnKill(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Restore event icon size
                    _eventIcon.transform.localScale = Vector3.one;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
        }

        /// <summary>
        /// Orb pop-up for a position already in the transition parent's space, with no camera
        /// conversion. The flight is built inside a callback as separate tweens with no OnKill
        /// handler, so killing mainAnimation before 1.0s leaves the instance spawned and skips the
        /// callback. It rises 5 units by 0.6s and waits until 1.0s. It then flies to the orb icon,
        /// and at 2.1s it is despawned, the orb icon pulses, and the callback runs without waiting
        /// for the pulse.
        /// </summary>
        public void UIEarnOrbEffect(Vector3 position, long amount, Callback callback = null)
        {
            var effectGameObject = Spawn(EarnOrbEffectPrefab);
            // Set in parent
            effectGameObject.transform.SetParent(_transitionPopoverParent.transform);
            // Set position
            effectGameObject.transform.position = position;
            effectGameObject.transform.localScale = Vector3.one;
            // Get the sprite
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            effectGameObject.transform.localScale = Vector3.one;
            currencyIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            currencyIcon.DOFade(1.0f, 0.3f).SetUpdate(true);
            currencyIcon.transform.localScale = Vector3.one;
            // Main animation
            var mainAnimation = DOTween.Sequence();
            mainAnimation.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 5f, 0.6f, false).SetEase(Ease.OutCubic));
            mainAnimation.AppendInterval(0.4f);
            mainAnimation.AppendCallback(() =>
            {
                // Finish animation
                currencyIcon.transform.DOScale(Vector3.one * 0.9f, 1.0f);
                // The orb icon's position is read when this callback runs, at 1.0s, rather than
                // when the effect was spawned.
                effectGameObject.transform.DOMoveX(_orbIcon.transform.position.x, 1.0f).SetEase(Ease.OutCubic).SetUpdate(true);
                effectGameObject.transform.DOMoveY(_orbIcon.transform.position.y, 1.1f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
                {
                    // Destroy the fly effect onto UI
                    Despawn(effectGameObject);
                    // Orb animation
                    _orbIcon.transform.DOScale(Vector3.one * 1.05f, 0.2f).SetUpdate(true).OnComplete(() =>
                    {
                        _orbIcon.transform.DOScale(Vector3.one, 0.2f).SetUpdate(true);
                    });
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                });
            });
            mainAnimation.SetUpdate(true).Play();
        }

        /// <summary>
        /// World-space orb flight with the same structure as EarnCurrencyEffect but no start delay.
        /// It rises by 0.6s and waits until 1.0s, then flies to the orb icon while growing from 0.6
        /// to 0.9. Despawn and callback come at 2.1s, and the orb icon's pulse to 1.05 and back to
        /// one ends at 2.5s.
        /// </summary>
        public void EarnOrbEffect(Vector3 worldPosition, Callback callback = null)
        {
            var effectGameObject = Spawn(EarnOrbEffectPrefab);
            // Camera
            var viewportPosition = _mainCamera.WorldToViewportPoint(worldPosition);
            var uiWorldPosition = _uiCamera.ViewportToWorldPoint(viewportPosition);
            // Set in parent
            effectGameObject.transform.SetParent(_enemyPopoverParent.transform);
            // Set position
            effectGameObject.transform.position = uiWorldPosition;
            // Get the sprite
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            effectGameObject.transform.localScale = Vector3.one;
            currencyIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            currencyIcon.DOFade(1.0f, 0.3f).SetUpdate(true);
            currencyIcon.transform.localScale = Vector3.one * 0.6f;
            var sequence = DOTween.Sequence();
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 5f, 0.6f, false).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            var finishSequence = DOTween.Sequence();
            finishSequence.Insert(0f, currencyIcon.transform.DOScale(Vector3.one * 0.9f, 1.0f));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveX(_orbIcon.transform.position.x, 1.0f).SetEase(Ease.OutCubic));
            finishSequence.Insert(0f, effectGameObject.transform.DOMoveY(_orbIcon.transform.position.y, 1.1f).SetEase(Ease.OutQuad));
            sequence.Append(finishSequence);
            // Despawn after above animation completes
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
            });
            // Orb icon animation
            sequence.Append(_orbIcon.transform.DOScale(Vector3.one * 1.05f, 0.2f));
            sequence.Append(_orbIcon.transform.DOScale(Vector3.one, 0.2f));
            sequence.SetUpdate(true).Play();
            // effectGameObject is nulled before the callback runs, so a callback that kills this
            // sequence finds nothing left to despawn or call back here.
            sequence.OnKill(() =>
            {
                // Here the callback runs before the orb icon is reset to its resting scale of one,
                // the reverse of the order in the other kill handlers.
                if (effectGameObject != null)
                {
                    Despawn(effectGameObject);
                    effectGameObject = null;
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                    // Restore orb icon size
                    _orbIcon.transform.localScale = Vector3.one;
                }
            });
        }

        /// <summary>
        /// Shows a damage number above a world point, shifted by offsetPosition plus 12 UI units
        /// upward. Critical hits with ratio at least 1 show yellow, non-critical hits with ratio
        /// above 1 show green, and any ratio below 1 shows red, even when critical. Non-critical
        /// hits with ratio exactly 1 use the plain white style. Example: isCritical true with ratio
        /// 0.8 shows red with the pop-in scale. None of these tweens set unscaled update, so they
        /// freeze while Time.timeScale is zero.
        /// </summary>
        public void DamageEffect(Vector3 worldPosition, Vector3 offsetPosition, long damage, bool isCritical, float ratio = 1.0f, Callback callback = null)
        {
            var effectGameObject = Spawn(DamageEffectPrefab);
            // Camera
            var viewportPosition = _mainCamera.WorldToViewportPoint(worldPosition);
            var uiWorldPosition = _uiCamera.ViewportToWorldPoint(viewportPosition);
            // Set in parent
            effectGameObject.transform.SetParent(_enemyPopoverParent.transform);
            // Set position
            effectGameObject.transform.position = uiWorldPosition;
            effectGameObject.transform.localScale = Vector3.one;
            // Get the text instance
            var textInstance = effectGameObject.GetComponentInChildren<Text>();
            var outline = effectGameObject.GetComponentInChildren<Outline>();
            textInstance.text = Converters.ShortenNumberText(damage);
            // Only the text child is offset, while the root stays at the projected point, so the
            // rise below moves the text relative to the root.
            textInstance.transform.position = uiWorldPosition + offsetPosition + new Vector3(0f, 12f, 0f);

            // The outline starts opaque black, so the outline fade to alpha 1 below leaves it
            // unchanged.
            outline.effectColor = new Color(0f, 0f, 0f, 1f);

            // Only show popover explosively when critical or buff or debuff
            if (isCritical || ratio > 1.0f || ratio < 1.0f)
            {
                if (ratio >= 1.0f)
                {
                    if (isCritical)
                    {
                        // This yellow starts at alpha 0 and fades in over 0.3s. Color.green and
                        // Color.red already have alpha 1, so their fade has nothing to change.
                        textInstance.color = new Color(1f, 0.92f, 0.016f, 0f);
                    }
                    else
                    {
                        textInstance.color = Color.green;
                    }
                }
                else
                {
                    textInstance.color = Color.red;
                }
                textInstance.DOFade(1f, 0.3f);
                outline.DOFade(1f, 0.3f);
                textInstance.transform.localScale = Vector3.one * 0.5f;
                // Pops from half size to 1.3 in 0.2s with a strong overshoot (OutBack amplitude
                // 10), then rises 5 units over 0.5s and holds for 0.2s, so the number is despawned
                // at 0.7s.
                textInstance.transform.DOScale(1.3f, 0.2f).SetEase(Ease.OutBack, 10f);
                var sequence = DOTween.Sequence();
                sequence.Append(textInstance.transform.DOMoveY(textInstance.transform.position.y + 5f, 0.5f, false).SetEase(Ease.OutCubic));
                sequence.AppendInterval(0.2f);
                // Despawn after above animation completes
                sequence.AppendCallback(() =>
                {
                    Despawn(effectGameObject);
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                });
                sequence.OnKill(() =>
                {
                    // OnKill also fires on normal completion. By then Despawn has moved the
                    // instance under the pool's transform, so this parent test fails and the
                    // despawn and callback are not repeated. A kill before 0.7s finds the instance
                    // still under the enemy parent and finishes the cleanup.
                    if (effectGameObject.transform.parent == _enemyPopoverParent.transform)
                    {
                        Despawn(effectGameObject);
                        // Call back
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                    }
                });
                sequence.Play();
            }
            else
            {
                // Plain hits start white and transparent, stay at normal size and rise only 4
                // units, and they are also despawned at 0.7s.
                textInstance.color = new Color(1f, 1f, 1f, 0f);
                textInstance.DOFade(1f, 0.3f);
                outline.DOFade(1f, 0.3f);
                textInstance.transform.localScale = Vector3.one;
                var sequence = DOTween.Sequence();
                sequence.Append(textInstance.transform.DOMoveY(textInstance.transform.position.y + 4f, 0.5f, false).SetEase(Ease.OutCubic));
                sequence.AppendInterval(0.2f);
                // Despawn after above animation completes
                sequence.AppendCallback(() =>
                {
                    Despawn(effectGameObject);
                    // Call back
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                });
                sequence.OnKill(() =>
                {
                    // Same parent test as the highlighted branch, so a normal completion is not
                    // followed by a second despawn and callback.
                    if (effectGameObject.transform.parent == _enemyPopoverParent.transform)
                    {
                        Despawn(effectGameObject);
                        // Call back
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                    }
                });
                sequence.Play();
            }
        }
    }
}
