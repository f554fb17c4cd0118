/*
 * Runs one enemy on the map during an active wave. Init resets its state and places it with a
 * random offset. Each frame, Update counts down buff, debuff and damage-over-time entries, then
 * lets the active skill fire, attacks a targeted obstacle, or walks toward the next waypoint.
 * Refresh methods turn the buff and debuff lists into the strongest live amount of each kind, and
 * the speed, defence and attack formulas read those values. Hits arrive through TakeDamage,
 * TakePlayerSkill and TakeTowerSkill and end in Die at zero health; the death animation's
 * callback, DespawnEnemy, grants rewards and hands the view back to the map.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using VELTEVEX.Business;
using VELTEVEX.Parsers;
using VELTEVEX.Services;
using VELTEVEX.Managers;

namespace VELTEVEX.Views {

    /// <summary>
    /// Adds health, buffs, debuffs, damage over time, obstacle targeting and reward handling to
    /// BaseEnemyView; animation events come back through OnEnemyAnimatorEvent.
    /// </summary>
    public class EnemyView : BaseEnemyView {

        /// <summary>
        /// Health-bar popover spawned in Init and updated after every heal or hit; OnDisable
        /// detaches and despawns it.
        /// </summary>
        protected EnemyPopover _enemyPopover;

        /// <summary>
        /// Current health, kept between 0 (clamped in ReduceHealth) and _baseHealth (capped in
        /// TakeHealing).
        /// </summary>
        protected long _health;
        /// <summary>
        /// Set from the wave's Health in Init; it is the heal cap and the maximum shown on the
        /// health bar.
        /// </summary>
        protected long _baseHealth;

        /// <summary>
        /// Guards the buff and debuff lists and the damage-over-time tick in Update. Die can run
        /// from TakeDamage inside that tick's lock and takes the lock again through the refresh
        /// methods; C# locks are reentrant on the same thread, so this nesting does not block.
        /// </summary>
        protected object _buffLock = new object();

        /// <summary>
        /// Expired entries (Duration &lt;= 0) stay in the list and are only filtered out by
        /// RefreshEnemySkillBuff; the list is emptied only by Init, Die and reaching the NPC
        /// entrance.
        /// </summary>
        public List<EnemySkillBuff> EnemySkillBuffList = new List<EnemySkillBuff>();
        /// <summary>
        /// Works like EnemySkillBuffList: Update counts durations down, RefreshDebuff ignores
        /// entries at zero or below, and only Init, Die and the NPC entrance clear it.
        /// </summary>
        public List<Debuff> DebuffList = new List<Debuff>();
       

        /// <summary>
        /// Cleared once the enemy reaches the usual end point or the NpcSpot waypoint; CanTarget
        /// also checks for death.
        /// </summary>
        protected bool _cantarget;
        protected bool _dead;

        /// <summary>
        /// Shows the speed, defence and attack icons; EnemyProtectAnimator below shows the protect
        /// shield, driven from RefreshEnemySkillBuff.
        /// </summary>
        public EnemyBuffAnimator EnemyBuffAnimator;
        public BuffAnimator EnemyProtectAnimator;

        public DamageBuffAnimator EnemyDamageBuffAnimator;
        /// <summary>
        /// Damage-over-time entries; each one is removed by RefreshDamageBuff once
        /// DamageRemainCount reaches zero.
        /// </summary>
        protected List<DamageBuff> _damageBuffList = new List<DamageBuff>();

        /// <summary>
        /// Random spread in world units, picked in Init, applied to EnemyContainer, and added back
        /// in GetPosition and the sorting order.
        /// </summary>
        public Vector3 _randomWaypointOffset = Vector3.zero;

        /// <summary>
        /// These values are fractions added to multipliers. Speed uses 1 + SpeedBuff + ChargeBuff -
        /// SpeedDebuff, attack uses 1 + AttackBuff, and defence adds DefenceBuff; any ProtectBuff
        /// above 0 blocks damage.
        /// </summary>
        public float ChargeBuff { get; set; }
        public float SpeedBuff { get; set; }
        public float DefenceBuff { get; set; }
        public float AttackBuff { get; set; }
        public float ProtectBuff { get; set; }

        /// <summary>
        /// Static and StaticHero enemies, and dead ones, ignore new buffs. Stacking the same type
        /// adds a new entry, and the refresh takes the largest live amount rather than a sum.
        /// </summary>
        public void AddToEnemySkillBuffList(string enemySkillType, float amount, float duration) {
            if(EnemyWave.EnemyType == "Static" || EnemyWave.EnemyType == "StaticHero" || IsDead()) {
                return;
            }
            lock(_buffLock) {
                EnemySkillBuffList.Add(new EnemySkillBuff() {
                    EnemySkillType = enemySkillType,
                    Duration = duration,
                    Amount = amount
                });
            }
            RefreshEnemySkillBuff();
        }

        protected void RefreshEnemySkillBuff() {
            lock(_buffLock) {
                // Combined types count toward both stats. Example: live SpeedBuff 0.2, SpeedBuff
                // 0.5 and DefenceSpeedBuff 0.3 give SpeedBuff 0.5 and DefenceBuff 0.3; with no
                // live entry the value falls to 0.
                IEnumerable<EnemySkillBuff> collection = EnemySkillBuffList.Where(x => (x.EnemySkillType == "SpeedBuff" || x.EnemySkillType == "DefenceSpeedBuff") && x.Duration > 0);
                SpeedBuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
                collection = EnemySkillBuffList.Where(x => (x.EnemySkillType == "DefenceBuff" || x.EnemySkillType == "DefenceSpeedBuff") && x.Duration > 0);
                DefenceBuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
                collection = EnemySkillBuffList.Where(x => (x.EnemySkillType == "Charge" || x.EnemySkillType == "ChargeAndAttackBuff") && x.Duration > 0);
                ChargeBuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
                collection = EnemySkillBuffList.Where(x => (x.EnemySkillType == "AttackBuff" || x.EnemySkillType == "ChargeAndAttackBuff") && x.Duration > 0);
                AttackBuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
                collection = EnemySkillBuffList.Where(x => x.EnemySkillType == "ProtectBuff" && x.Duration > 0);
                ProtectBuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
                // On each refresh, each of the three icons gets either an add or a remove call,
                // depending on whether its value is positive.
                if(SpeedBuff > 0) {
                    EnemyBuffAnimator.CheckAddBuff("Speed");
                }
                if(DefenceBuff > 0) {
                    EnemyBuffAnimator.CheckAddBuff("Defence");
                }
                if(AttackBuff > 0) {
                    EnemyBuffAnimator.CheckAddBuff("Attack");
                }
                if(SpeedBuff <= 0) {
                    EnemyBuffAnimator.CheckRemoveBuff("Speed");
                }
                if(DefenceBuff <= 0) {
                    EnemyBuffAnimator.CheckRemoveBuff("Defence");
                }
                if(AttackBuff <= 0) {
                    EnemyBuffAnimator.CheckRemoveBuff("Attack");
                }
                // The shield is only started from its ended or idle state and only ended from its
                // start or loop state, so a refresh that finds it already in the matching state
                // leaves it alone.
                if((EnemyProtectAnimator.CurrentAnimation == "BuffEnd" || EnemyProtectAnimator.CurrentAnimation == "BuffNone")) {
                    if(ProtectBuff > 0) {
                        EnemyProtectAnimator.StartBuff();
                    }
                }
                else if((EnemyProtectAnimator.CurrentAnimation == "BuffStart" || EnemyProtectAnimator.CurrentAnimation == "BuffLoop")) {
                    if(ProtectBuff == 0) {
                        EnemyProtectAnimator.EndBuff();
                    }
                }
            }
        }

        /// <summary>
        /// Set by RefreshDebuff. While Stunned or Frozen is true, Update skips skills, attacks and
        /// walking; the two debuff amounts subtract from defence and speed.
        /// </summary>
        public bool Stunned { get; set; }
        public bool Frozen { get; set; }
        public float DefenceDebuff { get; set; }
        public float SpeedDebuff { get; set; }

        /// <summary>
        /// Used by player and tower skills and by AddFreezeBuff and AddStunBuff; Static, StaticHero
        /// and dead enemies ignore it. For Stun and Freeze only a live entry matters, so their
        /// amount is 0.
        /// </summary>
        protected void AddToDebuffList(string debuffType, float duration, float amount) {
            if(EnemyWave.EnemyType == "Static" || EnemyWave.EnemyType == "StaticHero" || IsDead()) {
                return;
            }
            lock(_buffLock) {
                DebuffList.Add(new Debuff() {
                    DebuffType = debuffType,
                    Duration = duration,
                    Amount = amount
                });
            }
            RefreshDebuff();
        }

        protected void RefreshDebuff() {
            lock(_buffLock) {
                // When a stun ends while the Stunned animation still plays, the enemy goes back to
                // Idle if it has an obstacle target (it stands and attacks), or otherwise to Walk,
                // which Update needs before it will move.
                IEnumerable<Debuff> collection = DebuffList.Where(x => x.DebuffType == "Stun" && x.Duration > 0);
                Stunned = collection.Count() > 0;
                if(!IsDead() && !Stunned && EnemyAnimator.SkeletonAnimation != null && EnemyAnimator.CurrentAnimation == GetAnimationName("Stunned")) {
                    EnemyAnimator.StopAnimation();
                    if(_targetObstacleView != null) {
                        EnemyAnimator.PlayAnimation(GetAnimationName("Idle"), true);
                    }
                    else {
                        EnemyAnimator.PlayAnimation(GetAnimationName("Walk"), true);
                    }

                }
                // When a freeze ends during FrozenStart or FrozenLoop, FrozenEnd plays once and
                // then Idle or Walk is queued behind it, using the same rule as the stun case.
                collection = DebuffList.Where(x => x.DebuffType == "Freeze" && x.Duration > 0);
                Frozen = collection.Count() > 0;
                if (!IsDead() && !Frozen && EnemyAnimator.SkeletonAnimation != null) {
                    if(EnemyAnimator.CurrentAnimation == GetAnimationName("FrozenStart") || EnemyAnimator.CurrentAnimation == GetAnimationName("FrozenLoop")) {
                        EnemyAnimator.StopAnimation();
                        EnemyAnimator.PlayAnimation(GetAnimationName("FrozenEnd"), false);
                        if (_targetObstacleView != null) {
                            EnemyAnimator.AppendAnimation(GetAnimationName("Idle"), true);
                        }
                        else {
                            EnemyAnimator.AppendAnimation(GetAnimationName("Walk"), true);
                        }
                    }
                }
                // Like the buffs, overlapping debuffs of one type do not add up: the strongest
                // live amount wins, and 0 when none is live.
                collection = DebuffList.Where(x => x.DebuffType == "Defence" && x.Duration > 0);
                DefenceDebuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
                collection = DebuffList.Where(x => x.DebuffType == "Speed" && x.Duration > 0);
                SpeedDebuff = (collection.Count() > 0) ? collection.Max(x => x.Amount) : 0;
            }
        }

        /// <summary>
        /// Static and dead enemies are immune. Duration and DamagePeriod both start at the period,
        /// so the first tick lands one period after application. Example from a burn: period 1 and
        /// skill duration 3.5 give count 3, so ticks fall at about 1, 2 and 3 seconds.
        /// </summary>
        public void AddToDamageBuffList(string damageBuffType, float amount, float duration, int count) {
            if (EnemyWave.EnemyType == "Static" || EnemyWave.EnemyType == "StaticHero" || IsDead()) {
                return;
            }
            _damageBuffList.Add(new DamageBuff {
                DamageBuffType = damageBuffType,
                Amount = amount,
                Duration = duration,
                DamagePeriod = duration,
                DamageRemainCount = count
            });
            // The visual for this damage type starts at once; RefreshDamageBuff ends it only when
            // the whole list is empty.
            EnemyDamageBuffAnimator.StartBuff(damageBuffType);
            RefreshDamageBuff();
        }

        /// <summary>
        /// Clears out entries whose ticks are used up. When Init calls this on an empty list,
        /// EndBuff still runs, which resets the visual for a reused view.
        /// </summary>
        protected void RefreshDamageBuff() {
            // Remove all DOT finish.
            List<DamageBuff> toRemove = _damageBuffList.Where(x => x.DamageRemainCount <= 0).ToList();
            foreach (DamageBuff item in toRemove) {
                _damageBuffList.Remove(item);
            }
            if (_damageBuffList.Count <= 0) {
                EnemyDamageBuffAnimator.EndBuff();
            }
        }

        /// <summary>
        /// EnemyContainer is shifted by the same offset in Init, so this returns where the enemy is
        /// drawn, not the raw waypoint position.
        /// </summary>
        public Vector3 GetPosition() {
            return transform.position + _randomWaypointOffset;
        }

        /// <summary>
        /// Resets a view that may be reused. The buff renderers are fetched here before any
        /// sorting-order update reads them.
        /// </summary>
        public override void Init(EnemyWave enemyWave, Transform initialWaypoint, Transform targetWaypoint = null, bool goDown = false) {
            base.Init(enemyWave, initialWaypoint, targetWaypoint, goDown);
            EnemyBuffAnimator.Init();
            EnemyBuffRenderer = EnemyBuffAnimator.GetComponent<Renderer>();
            EnemyProtectRenderer = EnemyProtectAnimator.GetComponent<Renderer>();
            EnemyDamageBuffAnimator.Init();
            EnemyDamageBuffRenderer = EnemyDamageBuffAnimator.GetComponent<Renderer>();
            // Middle-sized, hero and boss types get larger buff and shield visuals; the shield
            // scale differs from the icon scale in every case.
            switch(enemyWave.EnemyType) {
                case "Middle":
                case "MiddleLong":
                    EnemyBuffAnimator.transform.localScale = Vector3.one;
                    EnemyProtectRenderer.transform.localScale = Vector3.one * 0.85f;
                    EnemyDamageBuffAnimator.transform.localScale = Vector3.one;
                    break;
                case "Hero":
                case "ElementBoss":
                    EnemyBuffAnimator.transform.localScale = Vector3.one * 1.2f;
                    EnemyProtectRenderer.transform.localScale = Vector3.one * 1f;
                    EnemyDamageBuffAnimator.transform.localScale = Vector3.one * 1.2f;
                    break;
                default:
                    EnemyBuffAnimator.transform.localScale = Vector3.one;
                    EnemyProtectRenderer.transform.localScale = Vector3.one * 0.7f;
                    EnemyDamageBuffAnimator.transform.localScale = Vector3.one;
                    break;
            }
            // Clearing each list and then refreshing it removes leftover buffs, debuffs and damage
            // over time from a reused view and turns their visuals off.
            EnemyProtectAnimator.Init();
            EnemySkillBuffList.Clear();
            RefreshEnemySkillBuff();
            DebuffList.Clear();
            RefreshDebuff();
            _damageBuffList.Clear();
            RefreshDamageBuff();
            _dead = false;
            _cantarget = true;
            _health = _baseHealth = enemyWave.Health;
            // Random.Range on ints excludes the upper bound, so x is -7..7 and y is -13..10.
            // Heroes then use a fixed y of 12 (summoned) or 13, and MiddleLong or ElementBoss use
            // -25. Example: x = 2, y = -4 gives an offset of (1.33, -2.66, 0).
            int x = UnityEngine.Random.Range(-7, 8);
            int y = UnityEngine.Random.Range(-13, 11);
            if (EnemyWave.EnemyType == "Hero") {
                if (EnemyWave.SummonerId > 0) {
                    y = 12;
                }
                else {
                    y = 13;
                }
            }
            else if (EnemyWave.EnemyType == "MiddleLong") {
                y = -25;
            }
            else if (EnemyWave.EnemyType == "ElementBoss") {
                y = -25;
            }
            _randomWaypointOffset = new Vector3(x * 66.5f / 100, y * 66.5f / 100, 0);
            // The local position is reset first so that repeated Init calls do not stack offsets.
            EnemyContainer.transform.localPosition = Vector3.zero;
            EnemyContainer.transform.position += _randomWaypointOffset;
            _targetObstacleView = null;
            _preObstacleView = null;
            // Only enemies with attack run the obstacle-targeting coroutine, and their first
            // attack waits 3 seconds.
            if (EnemyWave.Attack > 0) {
                _attackCooldown = 3f;
                StartCoroutine(UpdateTargetObstacle());
            }
            _enemyPopover = PopoverManager.SpawnEnemyPopover();
            _enemyPopover.AssignEnemyView(this);
            _enemyPopover.UpdateHealthBar(_health, _baseHealth);
            // A Static enemy dies on its own 15 seconds after Init, through the countdown in
            // Update.
            if (Enemy.EnemyType == "Static") {
                _dieCountdown = 15f;
            }
        }

        public bool IsDead() {
            return _dead;
        }

        public bool CanTarget() {
            return _cantarget && !IsDead();
        }

        /// <summary>
        /// Heals a fraction of base health, capped at base. Example: base 1000, health 800, Amount
        /// 0.3 gives 1100, which is capped to 1000. Nothing happens when dead or when the wave is
        /// not active.
        /// </summary>
        public void TakeHealing(EnemySkill enemySkill) {
            if(IsDead() || UserService.UserData.ActionType != "WaveActive") {
                return;
            }
            EffectManager.SpawnEffect("EnemyHealEffect", EnemyContainer.transform, new Vector3(0, -0.5f));
            if (_health + (long)(_baseHealth * enemySkill.Amount) >= _baseHealth) {
                _health = _baseHealth;
            }
            else {
                _health += (long)(_baseHealth * enemySkill.Amount);
            }
            if (_enemyPopover != null) {
                _enemyPopover.UpdateHealthBar(_health, _baseHealth);
            }
        }

        /// <summary>
        /// Returns the multiplier for an attack element against this enemy's element; subclasses
        /// can override it.
        /// </summary>
        protected virtual float GetElementAttRatio(string element) {
            return Element.GetElementAttRatio(element, Enemy.Element);
        }

        /// <summary>
        /// Order of steps: element ratio, critical doubling, protect block, defence reduction, drop
        /// of non-positive damage, popup, health loss, hit tint and shake, then death at zero.
        /// Nothing happens when the enemy is dead or the wave is not active.
        /// </summary>
        public void TakeDamage(long attack, bool isCritical = false, bool ignoreDefence = false, bool fromRight = false, string element = "Normal") {
            if (IsDead() || UserService.UserData.ActionType != "WaveActive") {
                return;
            }
            long damage = attack;
            float elementRatio = GetElementAttRatio(element);
            damage = (long)(damage * elementRatio);
            // A critical hit doubles damage only when the element ratio is above 0.5, so weak
            // matchups cannot crit.
            if (isCritical && elementRatio > 0.5f) {
                damage *= 2;
            }
            Vector3 damageOffset = Enemy.EnemyType == "Hero" ? new Vector3(0f, 15f) : Vector3.zero;
            // Any live protect buff blocks the whole hit and shows a zero-damage popup.
            if (ProtectBuff > 0) {
                PopoverManager.DamageEffect(transform.position, damageOffset, 0, false, 1f);
                return;
            }
            if(!ignoreDefence) {
                // The damage factor is the larger of (1 - DefenceUpperBound) and max(0, 1 - net
                // defence). Example: 100 damage, Defence 0.3, buff 0.2, debuff 0.1 gives net 0.4
                // and factor 0.6; with a bound of 0.8 the floor is 0.2, so 60 results. The ceiling
                // makes any positive result at least 1.
                damage = (long)Mathf.Ceil(damage * Mathf.Max(1 - UserService.GetGeneralConfig("DefenceUpperBound"), Mathf.Max(0f, 1 - (EnemyWave.Defence + DefenceBuff - DefenceDebuff))));
            }
            // Damage at or below zero (for example an element ratio of 0) returns with no popup
            // and no health change.
            if (damage <= 0) {
                return;
            }
            PopoverManager.DamageEffect(transform.position, damageOffset, damage, isCritical, elementRatio);
            ReduceHealth(damage);
            if (_enemyPopover != null) {
                _enemyPopover.UpdateHealthBar(_health, _baseHealth);
            }
            // A frozen enemy keeps its freeze colour; otherwise it turns reddish until the shake's
            // second tween resets it to white.
            if (!Frozen) {
                EnemyAnimator.SkeletonAnimation.skeleton.SetColor(new Color(1, 0.7f, 0.7f));
            }
            // SetUpdate(true) makes DOTween run these tweens independent of Time.timeScale. The
            // enemy moves 0.07 away from the hit side and back, 0.1 seconds each way.
            EnemyAnimator.transform.DOLocalMoveX(fromRight ? -0.07f : 0.07f, 0.1f).SetUpdate(true).OnComplete(() => {
                EnemyAnimator.transform.DOLocalMoveX(0.0f, 0.1f).SetUpdate(true).OnComplete(() => {
                    EnemyAnimator.SkeletonAnimation.skeleton.SetColor(Color.white);
                });
            });
            // Die ignores repeated calls, so later hits in the same frame cannot trigger a second
            // death.
            if (_health <= 0) {
                Die();
            }
        }

        /// <summary>
        /// Health is clamped at 0, but TotalDamage receives the full damage value, including any
        /// part beyond the remaining health.
        /// </summary>
        protected virtual void ReduceHealth(long damage) {
            _health -= damage;
            if (_health < 0) {
                _health = 0;
            }
            UserService.UserData.TotalDamage += damage;
        }

        /// <summary>
        /// Example: Amount 500, UserBonusDamage 0.1, playerSkillBuff 0.25 gives 500 × 1.35 = 675.
        /// </summary>
        protected virtual long GetPlayerSkillDamage(UserPlayerSkill userPlayerSkill, float playerSkillBuff = 0f) {
            return (long)(userPlayerSkill.CurrentPlayerSkillUpgrade.Amount * (1 + UserService.UserBonusDamage + playerSkillBuff));
        }

        /// <summary>
        /// Each elemental skill is boosted by its matching damage-buff skill, but only when that
        /// skill is found, unlocked and above level 0. Thunder ignores defence. Freeze applies the
        /// freeze before its damage. Slow and Weaken only add debuffs and deal no damage.
        /// </summary>
        public virtual void TakePlayerSkill(UserPlayerSkill userPlayerSkill) {
            if(IsDead() || UserService.UserData.ActionType != "WaveActive") {
                return;
            }
            float playerSkillBuff = 0f;
            switch(userPlayerSkill.PlayerSkillId) {
                case PlayerSkillId.AOEDamage: // Fireball
                    UserPlayerSkill fireballUserPlayerSkill = UserService.GetUserPlayerSkill(PlayerSkillId.FireDamageBuff);
                    if (fireballUserPlayerSkill != null && fireballUserPlayerSkill.IsUnlocked && fireballUserPlayerSkill.Level > 0) {
                        playerSkillBuff = fireballUserPlayerSkill.CurrentPlayerSkillUpgrade.Amount;
                    }
                    TakeDamage(GetPlayerSkillDamage(userPlayerSkill, playerSkillBuff), false, false, false, "Fire");
                    break;
                case PlayerSkillId.AOEIgnoreDefence: //Thunder
                    UserPlayerSkill thunderUserPlayerSkill = UserService.GetUserPlayerSkill(PlayerSkillId.LightningDamageBuff);
                    if (thunderUserPlayerSkill != null && thunderUserPlayerSkill.IsUnlocked && thunderUserPlayerSkill.Level > 0) {
                        playerSkillBuff = thunderUserPlayerSkill.CurrentPlayerSkillUpgrade.Amount;
                    }
                    TakeDamage(GetPlayerSkillDamage(userPlayerSkill, playerSkillBuff), false, true, false, "Lightning");
                    break;
                case PlayerSkillId.AOEFreeze:  //Freeze
                    UserPlayerSkill freezeUserPlayerSkill = UserService.GetUserPlayerSkill(PlayerSkillId.IceDamageBuff);
                    if (freezeUserPlayerSkill != null && freezeUserPlayerSkill.IsUnlocked && freezeUserPlayerSkill.Level > 0) {
                        playerSkillBuff = freezeUserPlayerSkill.CurrentPlayerSkillUpgrade.Amount;
                    }
                    AddFreezeBuff(userPlayerSkill.CurrentPlayerSkillUpgrade.Duration);
                    TakeDamage(GetPlayerSkillDamage(userPlayerSkill, playerSkillBuff), false, false, false, "Ice");
                    break;
                case PlayerSkillId.AOESlow: // Slow
                    AddToDebuffList("Speed", userPlayerSkill.CurrentPlayerSkillUpgrade.Duration, userPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                    break;
                case PlayerSkillId.AOEDefenceBreak: // Weaken
                    AddToDebuffList("Defence", userPlayerSkill.CurrentPlayerSkillUpgrade.Duration, userPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                    break;
            }
        }

        /// <summary>
        /// Static types get no animation here, and AddToDebuffList also rejects them, so they are
        /// not frozen at all. FrozenLoop is queued behind FrozenStart, and RefreshDebuff looks for
        /// both names when the freeze ends.
        /// </summary>
        public void AddFreezeBuff(float duration) {
            if(IsDead()) {
                return;
            }
            if(Enemy.EnemyType != "Static" && Enemy.EnemyType != "StaticHero") {
                EnemyAnimator.StopAnimation();
                EnemyAnimator.PlayAnimation(GetAnimationName("FrozenStart"), false);
                EnemyAnimator.AppendAnimation(GetAnimationName("FrozenLoop"), true);
                SoundManager.Play("sfx_freeze");
            }
            AddToDebuffList("Freeze", duration, 0f);
        }

        /// <summary>
        /// The stun animation does not replace a playing Frozen animation, so the freeze visual
        /// stays, but the stun is still recorded and still stops the enemy.
        /// </summary>
        public void AddStunBuff(float duration) {
            if (IsDead()) {
                return;
            }
            if(Enemy.EnemyType != "Static" && Enemy.EnemyType != "StaticHero" && !EnemyAnimator.CurrentAnimation.Contains("Frozen")) {
                EnemyAnimator.StopAnimation();
                EnemyAnimator.PlayAnimation(GetAnimationName("Stunned"), true);
            }
            AddToDebuffList("Stun", duration, 0f);
        }

        /// <summary>
        /// Applies the skill's effect first. Then Normal towers also deal their attack as damage,
        /// except for the two health-percentage types, which already dealt damage. The gacha
        /// multiplier stretches the duration only for towers whose bonus type is SkillDuration.
        /// </summary>
        public virtual void TakeTowerSkill(UserTower userTower, bool fromRight) {
            if(IsDead() || UserService.UserData.ActionType != "WaveActive") {
                return;
            }
            float skillDuration = userTower.TowerSkill.Duration;
            if(userTower.Tower.GachaLevelBonusType == "SkillDuration") {
                skillDuration *= UserService.GetTowerGachaLevelMultiplier(userTower);
            }
            switch(userTower.TowerSkill.TowerSkillType) {
                case "Stun":
                case "AOEStun":
                    AddStunBuff(skillDuration);
                    break;
                case "Freeze":
                case "AOEFreeze":
                    AddFreezeBuff(skillDuration);
                    break;
                case "Slow":
                case "AOESlow":
                    // Normal towers slow by the skill's Amount; Special towers slow by
                    // AttackMultiplier times the tower's base attack.
                    if(userTower.Tower.TowerType == "Normal") {
                        AddToDebuffList("Speed", skillDuration, userTower.TowerSkill.Amount);
                    }
                    else if(userTower.Tower.TowerType == "Special") {
                        AddToDebuffList("Speed", skillDuration, userTower.TowerSkill.AttackMultiplier * UserService.GetUserTowerBaseAttack(userTower));
                    }
                    break;
                case "DefenceBreak":
                case "AOEDefenceBreak":
                    AddToDebuffList("Defence", skillDuration, userTower.TowerSkill.Amount);
                    break;
                case "HealthPercentage":
                    // The damage is a share of current health, capped at the health left, and it
                    // ignores defence; the element ratio still applies inside TakeDamage.
                    long healthPercentageDamage = (long)(_health * userTower.TowerSkill.AttackMultiplier * UserService.GetUserTowerBaseAttack(userTower));
                    if(healthPercentageDamage > _health) {
                        healthPercentageDamage = _health;
                    }
                    TakeDamage(healthPercentageDamage, false, true, fromRight, userTower.TowerSkill.Element);
                    break;
                case "AOEHealthPercentage":
                    // Example: health 200 and Amount 0.004 give 0.8, which the cast truncates to 0
                    // and this branch raises to 1, so the skill always chips some health.
                    long aoehealthPercentageDamage = (long)(_health * userTower.TowerSkill.Amount);
                    if (aoehealthPercentageDamage > _health) {
                        aoehealthPercentageDamage = _health;
                    }
                    else if(aoehealthPercentageDamage == 0) {
                        aoehealthPercentageDamage = 1;
                    }
                    TakeDamage(aoehealthPercentageDamage, false, true, fromRight, userTower.TowerSkill.Element);
                    break;
                case "Burn":
                case "AOEBurn":
                    float damageDuration = 1;
                    // The damage per tick is at least 1, and the tick count is the skill duration
                    // truncated to whole periods of 1 second; tower id 30 only changes which
                    // visual is used.
                    double fixDamage = userTower.TowerSkill.Amount * UserService.GetUserTowerAttack(UserService.GetUserTowerSlot(userTower), userTower.Tower.Element);
                    if(fixDamage < 1) {
                        fixDamage = 1;
                    }
                    if(userTower.TowerId == 30) {
                        AddToDamageBuffList("FireGreenBuff", (float)fixDamage, damageDuration, (int)(userTower.TowerSkill.Duration / damageDuration));
                    }
                    else {
                        AddToDamageBuffList("FireRedBuff", (float)fixDamage, damageDuration, (int)(userTower.TowerSkill.Duration / damageDuration));
                    }
                    break;
            }
            if(userTower.Tower.TowerType == "Normal" && userTower.TowerSkill.TowerSkillType != "HealthPercentage" && userTower.TowerSkill.TowerSkillType != "AOEHealthPercentage") {
                TakeDamage((long)(userTower.TowerSkill.AttackMultiplier * UserService.GetUserTowerAttack(UserService.GetUserTowerSlot(userTower), userTower.TowerSkill.Element)), false, false, fromRight, userTower.TowerSkill.Element);
            }
        }

        /// <summary>
        /// Effects attached to a living enemy; Die despawns them all.
        /// </summary>
        protected List<GameObject> _impactEffectList = new List<GameObject>();
        /// <summary>
        /// The transform parameter hides the component's own transform. A living enemy keeps the
        /// effects attached for cleanup in Die; after death they are spawned at the position and
        /// not tracked.
        /// </summary>
        public void AttachImpactEffect(GameObject impactEffect, Transform transform, GameObject impactEffectBg = null) {
            if(!IsDead()) {
                _impactEffectList.Add(EffectManager.SpawnEffect(impactEffect, transform, Vector3.zero, true));
                if(impactEffectBg != null) {
                    _impactEffectList.Add(EffectManager.SpawnEffect(impactEffectBg, transform, Vector3.zero, true));
                }
            } else {
                EffectManager.SpawnEffect(impactEffect, transform.position, -1);
                if (impactEffectBg != null) {
                    EffectManager.SpawnEffect(impactEffectBg, transform.position, -1);
                }
            }
        }

        /// <summary>
        /// When positive, Update counts it down and calls Die at zero; Die sets it back to 0.
        /// </summary>
        protected float _dieCountdown = 0f;
        /// <summary>
        /// Runs only once per life because of _dead. Clearing buffs and debuffs through the refresh
        /// methods hides their visuals. DespawnEnemy is passed as the callback of the Die
        /// animation.
        /// </summary>
        public void Die() {
            if(!_dead) {
                _dieCountdown = 0f;
                _dead = true;
                foreach(GameObject impactEffect in _impactEffectList) {
                    if(impactEffect != null) {
                        EffectManager.Despawn(impactEffect, 0f);
                    }
                }
                _impactEffectList.Clear();
                EnemySkillBuffList.Clear();
                RefreshEnemySkillBuff();
                DebuffList.Clear();
                RefreshDebuff();
                EnemyAnimator.StopAnimation();
                EnemyAnimator.PlayAnimation(GetAnimationName("Die"), false, DespawnEnemy);
                UserService.UpdateAchievementAmount("KillEnemy", 1);
                UserService.UpdateEnemyKillCount(1);
                // When an enemy with id 39 dies, every living enemy whose SummonerId is 39 dies
                // with it.
                if(Enemy.EnemyId == 39) {
                    foreach(VELTEVEX.Views.EnemyView enemyView in ViewManager.MapView.EnemyViewList) {
                        if(!enemyView.IsDead() && enemyView.EnemyWave.SummonerId == 39) {
                            enemyView.Die();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewards are only granted when the enemy is dead; an NPC-entrance exit from
        /// GetNextWaypoint reaches the cleanup below without them.
        /// </summary>
        public void DespawnEnemy() {
            if(_dead) {
                bool canEarnEnemy = true;
                // Heroes with an orb chance and Special enemies record a collect count whether or
                // not the map still allows earning from them; Ultra enemies can always earn.
                if(Enemy.EnemyType == "Hero" && EnemyWave.OrbDropChance > 0) { 
                    canEarnEnemy = ViewManager.MapView.CanEarnHeroEnemy();
                    UserService.UpdateHeroEnemyCollectCount(EnemyWave);
                }
                else if(Enemy.EnemyType == "Special") {
                    canEarnEnemy = ViewManager.MapView.CanEarnSpecialEnemy();
                    UserService.UpdateSpecialEnemyCollectCount(EnemyWave);
                }
                else if(Enemy.EnemyType == "Ultra") {
                    canEarnEnemy = true;
                }
                if(canEarnEnemy) {
                    if(Enemy.EnemyType == "Ultra") {
                        // EarnStone is credited at once; the popups only show, each started 0.5
                        // seconds after the one before.
                        int stone = ServerEventService.CanEarnStone();
                        if(stone > 0) {
                            ServerEventService.EarnStone(stone);
                            Tower tower = UserService.GetTower(ServerEventService.TowerId);
                            Sprite sprite = ViewManager.UIAtlas.GetSprite(tower.UltraStoneSpriteName);
                            for(int i = 0; i < stone; i++) {
                                PopoverManager.EarnUltraStoneEffect(sprite, transform.position, 0.5f * i, () => {
                                });
                            }
                        }
                    }
                    else {
                        UserService.EnemyEarnCoin(EnemyWave);
                        int orb = UserService.GetEnemyEarnOrb(EnemyWave);
                        if(orb > 0) {
                            // The orb is credited through the effect's callback, not at this line.
                            PopoverManager.EarnOrbEffect(transform.position, () => {
                                UserService.EarnOrb(orb);
                            });
                        }
                        int gems = UserService.GetEnemyEarnGem(EnemyWave);
                        // Each gem has its own effect, and each one credits 1 gem; with i starting
                        // at 1 the delays are 0, 0.5, 1.0 and so on. Power stones below use the
                        // same pattern.
                        for(int i = 1; i <= gems; i++) {
                            PopoverManager.EarnGemEffect(transform.position, 0.5f * (i - 1), () => {
                                UserService.EarnGem(1);
                            });
                        }
                        int powerStones = UserService.GetEnemyEarnPowerStone(EnemyWave);
                        for (int i = 1; i <= powerStones; i++) {
                            PopoverManager.EarnPowerStoneEffect(transform.position, 0.5f * (i - 1), () => {
                                UserService.EarnPowerStone(1);
                            });
                        }
                    }
                }
            }
            // The rest runs on every call, dead or not, so the view always goes back to the map.
            EnemyAnimator.StopAnimation();
            EnemyAnimator.ClearEvent();
            ViewManager.MapView.DespawnEnemy(this);
            // Music switches back to background_music after a StandbyAttack hero leaves.
            if(EnemyWave.EnemyType == "Hero" && EnemyWave.HeroActionType == "StandbyAttack") {
                SoundManager.PlayMusic("background_music");
            }
        }

        /// <summary>
        /// Reused as a dirty flag by each of the three tick phases in Update; it is reset before
        /// each phase.
        /// </summary>
        protected bool _requireRefresh = false;

        protected ObstacleView _targetObstacleView;
        protected float _attackCooldown = 0f;

        /// <summary>
        /// Every 0.05 seconds until death, it looks for a new target only if there is none or the
        /// current one is dead. Candidates must be alive and at or below the enemy's local y, and
        /// the nearest one counts only within EnemyWave.Range.
        /// </summary>
        public IEnumerator UpdateTargetObstacle() {
            while(true) {
                if (IsDead()) {
                    yield break;
                }
                if(_targetObstacleView == null || _targetObstacleView.IsDead()) {
                    float shortestDistance = Mathf.Infinity;
                    ObstacleView nearestObstacle = null;
                    foreach(ObstacleView obstacle in ViewManager.MapView.ObstacleViewList) {
                        if(obstacle != null && !obstacle.IsDead() && transform.localPosition.y >= obstacle.transform.localPosition.y) {
                            float distanceToObstacle = Vector3.Distance(transform.localPosition, obstacle.transform.localPosition);
                            if(distanceToObstacle < shortestDistance) {
                                shortestDistance = distanceToObstacle;
                                nearestObstacle = obstacle;
                            }
                        }
                    }
                    if(nearestObstacle != null && shortestDistance <= EnemyWave.Range) {
                        // MiddleLong and ElementBoss engage with a 1-in-3 chance (Random.Range(0,
                        // 3) == 0). A declined obstacle is stored in _preObstacleView and is not
                        // rolled again until a different obstacle becomes nearest.
                        if(Enemy.EnemyType == "MiddleLong" || Enemy.EnemyType == "ElementBoss") {
                            _targetObstacleView = null;
                            if(nearestObstacle != _preObstacleView) {
                                int attack = UnityEngine.Random.Range(0, 3);
                                if(attack == 0) {
                                    _targetObstacleView = nearestObstacle;
                                    _preObstacleView = null;
                                }
                                else {
                                    _preObstacleView = nearestObstacle;
                                }
                            }
                        }
                        else {
                            _targetObstacleView = nearestObstacle;
                        }
                    }
                    else {
                        _targetObstacleView = null;
                    }
                }
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// The last obstacle a MiddleLong or ElementBoss enemy declined to attack; it is cleared on
        /// engage and in Init.
        /// </summary>
        private ObstacleView _preObstacleView = null;

        /// <summary>
        /// Stops entirely with no waypoint, an inactive wave, or a dead enemy. Order: Static
        /// countdown, buff ticks, debuff ticks, damage-over-time ticks, then skill, attack or walk.
        /// </summary>
        public override void Update() {
            if (_targetWaypoint == null || UserService.UserData.ActionType != "WaveActive" || IsDead()) {
                return;
            }

            // Update enemy die countdown
            if (_dieCountdown > 0f) {
                _dieCountdown -= Time.deltaTime;
                if(_dieCountdown <= 0f) {
                    Die();
                    return;
                }
            }
            _requireRefresh = false;
            // The flag is set only when an entry crosses zero during this frame, so each expiry
            // triggers one refresh and spent entries are not counted again.
            lock(_buffLock) {
                foreach (EnemySkillBuff item in EnemySkillBuffList) {
                    if (item.Duration > 0) {
                        item.Duration -= Time.deltaTime;
                        if (item.Duration <= 0) {
                            _requireRefresh = true;
                        }
                    }
                }
            }
            if (_requireRefresh) {
                RefreshEnemySkillBuff();
            }
            _requireRefresh = false;
            lock(_buffLock) {
                foreach (Debuff item in DebuffList) {
                    if (item.Duration > 0) {
                        item.Duration -= Time.deltaTime;
                        if (item.Duration <= 0f) {
                            _requireRefresh = true;
                        }
                    }
                }
            }
            if (_requireRefresh) {
                RefreshDebuff();
            }
            _requireRefresh = false;
            // When an entry's timer crosses zero, it adds its Amount, uses one tick and adds a
            // period back. Example: Amount 12, period 1, count 3: after 1 second, 12 damage and
            // count 2. All ticks from a frame land as one Normal-element hit, so defence applies.
            lock(_buffLock) {
                double totalDamage = 0;
                foreach (DamageBuff item in _damageBuffList) {
                    if (item.Duration > 0) {
                        item.Duration -= Time.deltaTime;
                        if (item.Duration <= 0) {
                            totalDamage += item.Amount;
                            item.DamageRemainCount--;
                            item.Duration += item.DamagePeriod;
                            if (item.DamageRemainCount <= 0) {
                                _requireRefresh = true;
                            }
                        }
                    }
                }
                if (totalDamage > 0) {
                    TakeDamage((long)totalDamage, false, false, false, "Normal");
                }
            }
            if (_requireRefresh) {
                RefreshDamageBuff();
            }
            // Stun or freeze, or death from the damage-over-time hit above, skips skills, attacks
            // and walking.
            if(Stunned || Frozen || IsDead()) {
                return;
            }
            // Let skill do attack first
            if (UpdateActiveEnemySkill()) {
                return;
            }
            // Do attack
            if (EnemyWave.Attack > 0) {
                // The cooldown runs down even with no target. An attack starts only from Idle or
                // Walk, with Idle queued after it. Example: Speed 0.5, SpeedBuff 0.2, SpeedDebuff
                // 0.3 give a factor of 0.9 and a cooldown of 1 / 0.45 ≈ 2.22 seconds.
                if(_attackCooldown > 0) {
                    _attackCooldown -= Time.deltaTime;
                }
                if (_targetObstacleView != null) {
                    if(_attackCooldown <= 0) {
                        if (EnemyAnimator.CurrentAnimation == GetAnimationName("Idle") || EnemyAnimator.CurrentAnimation == GetAnimationName("Walk")) {
                            EnemyAnimator.StopAnimation();
                            EnemyAnimator.PlayAnimation(GetAnimationName("Attack"), false);
                            EnemyAnimator.AppendAnimation(GetAnimationName("Idle"), true);
                            _attackCooldown = 1f / (EnemyWave.Speed * (1 + SpeedBuff + ChargeBuff - SpeedDebuff));
                        }
                    }
                    // While an obstacle is targeted the enemy stays put, even while it waits for
                    // the cooldown.
                    return;
                }
            }
            // Do walk
            if (EnemyAnimator.CurrentAnimation == GetAnimationName("Idle")) {
                EnemyAnimator.PlayAnimation(GetAnimationName("Walk"), true);
            }
            // Animation speed uses the same factor as movement, so the walk cycle matches the
            // pace.
            EnemyAnimator.SkeletonAnimation.timeScale = 1f + SpeedBuff + ChargeBuff - SpeedDebuff;
            if (EnemyAnimator.CurrentAnimation == GetAnimationName("Walk") && EnemyWave.MovementSpeed > 0) {
                Vector3 direction = _targetWaypoint.position - this.transform.position;
                // The step is MovementSpeed × factor × deltaTime / 2. Arrival counts once the
                // remaining distance is no more than one step, which stops the enemy overshooting
                // and moving back and forth across the waypoint.
                float speed = EnemyWave.MovementSpeed * (1 + SpeedBuff + ChargeBuff - SpeedDebuff) * Time.deltaTime / 2f;
                this.transform.Translate(direction.normalized * speed, Space.World);

                if (Vector3.Distance(transform.position, _targetWaypoint.position) <= speed) {
                    GoToTargetWayPoint(_targetWaypoint);
                    GetNextWaypoint();
                }
            }
            UpdateEnemySortingOrder();
        }

        /// <summary>
        /// The skill fires only when the cooldown is done, the animation is Idle or Walk, a tower
        /// is targeted for targeted skill types, and an obstacle is targeted for
        /// AttackAndStunAdjacentTower. True tells Update to skip the normal attack and walk. The
        /// cooldown formula matches the attack cooldown, using the skill's Speed.
        /// </summary>
        protected virtual bool UpdateActiveEnemySkill() {
            if (ActiveEnemySkill != null) {
                if (_enemySkillCooldown > 0) {
                    _enemySkillCooldown -= Time.deltaTime;
                }
                if (_enemySkillCooldown <= 0) {
                    if (EnemyAnimator.CurrentAnimation == GetAnimationName("Idle") || EnemyAnimator.CurrentAnimation == GetAnimationName("Walk")) {
                        if (!UserService.IsTargetEnemySkill(ActiveEnemySkill.EnemySkillType) || _targetTowerView != null) {
                            if(ActiveEnemySkill.EnemySkillType != "AttackAndStunAdjacentTower" || _targetObstacleView != null) {
                                EnemyAnimator.StopAnimation();
                                EnemyAnimator.PlayAnimation(GetAnimationName("SkillAttack"), false);
                                if (_targetObstacleView == null) {
                                    EnemyAnimator.AppendAnimation(GetAnimationName("Walk"), true);
                                }
                                else {
                                    EnemyAnimator.AppendAnimation(GetAnimationName("Idle"), true);
                                }
                                _enemySkillCooldown = 1f / (ActiveEnemySkill.Speed * (1 + SpeedBuff + ChargeBuff - SpeedDebuff));
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Special and Ultra enemies follow the NPC route. At NpcEntrance they clear buffs and
        /// despawn without rewards, because _dead is false; from NpcSpot on they cannot be
        /// targeted.
        /// </summary>
        protected override void GetNextWaypoint() {
            if (EnemyWave.EnemyType == "Special" || EnemyWave.EnemyType == "Ultra") {
                if (_currentWaypoint.name == "NpcEntrance") {
                    EnemySkillBuffList.Clear();
                    RefreshEnemySkillBuff();
                    DebuffList.Clear();
                    RefreshDebuff();
                    DespawnEnemy();
                    return;
                }
                if (_currentWaypoint.name == "NpcSpot") {
                    _cantarget = false;
                }
                _targetWaypoint = ViewManager.MapView.GetNextWaypoint(EnemyWave, _currentWaypoint, ref _goDown);
                UpdateCharacterOrientation();
                return;
            }
            // For other enemies, reaching the usual end point loses the game; the null waypoint
            // then makes Update return early.
            if (_currentWaypoint.name == UsualEndPoint) {
                EndPath();
                _targetWaypoint = null;
                _cantarget = false;
            }
            else {
                _targetWaypoint = ViewManager.MapView.GetNextWaypoint(EnemyWave, _currentWaypoint, ref _goDown);
                UpdateCharacterOrientation();
            }
        }

        /// <summary>
        /// Handles named events from the skeleton: attack fires a projectile, explode calls
        /// Explode, and skill_attack carries out the active skill's effect.
        /// </summary>
        public override void OnEnemyAnimatorEvent(string eventName) {
            if (eventName == "attack") {
                UserEnemyAttack();
            }
            else if (eventName == "explode") {
                Explode();
            }
            else if (eventName == "skill_attack") {
                if(ActiveEnemySkill.EnemySkillType == "AttackAndStunAdjacentTower") {
                    if(_targetObstacleView != null) {
                        _targetObstacleView.TakeDamage((int)ActiveEnemySkill.Amount);
                        // The hit hurts the targeted obstacle, then passes the skill to every
                        // collider tagged Tower within ImpactRadius × 66.5.
                        Collider[] hitColliders = Physics.OverlapSphere(transform.position, ActiveEnemySkill.ImpactRadius * 66.5f);
                        foreach (Collider c in hitColliders) {
                            if (c.tag == "Tower") {
                                TowerView towerView = c.GetComponent<TowerView>();
                                towerView.TakeEnemySkill(ActiveEnemySkill);
                            }
                        }
                    }
                }
                else if(ActiveEnemySkill.EnemySkillType == "Summon" || ActiveEnemySkill.EnemySkillType == "SummonForward") {
                    // Weighted pick. Example: weights 1 and 3, sum 4, r = 2.5: 2.5 > 1 so r
                    // becomes 1.5, and 1.5 <= 3 picks the second entry. An empty list gives no
                    // pick and the warning below.
                    int sumWeightNum = SummonEnemyWaveList.Sum(x => x.SummonWeight);
                    float r = UnityEngine.Random.value * sumWeightNum;
                    EnemyWave summonEnemyWave = null;
                    foreach (EnemyWave e in SummonEnemyWaveList) {
                        if (r <= e.SummonWeight) {
                            summonEnemyWave = e;
                            break;
                        }
                        r -= e.SummonWeight;
                    }
                    if (summonEnemyWave != null) {
                        if (ActiveEnemySkill.EnemySkillType == "Summon") {
                            ViewManager.MapView.SummonEnemy(summonEnemyWave, transform.position, transform, _targetWaypoint, _goDown);
                        }
                        else if (ActiveEnemySkill.EnemySkillType == "SummonForward") {
                            Vector3 direction = _targetWaypoint.position - this.transform.position;
                            // SummonForward places the summon 0.8 × 66.5 units toward the next
                            // waypoint, or on the waypoint if that is closer.
                            Vector3 summonPos = (transform.position + direction.normalized * 66.5f * 0.8f);
                            if ((summonPos - transform.position).magnitude > (_targetWaypoint.transform.position - transform.position).magnitude) {
                                summonPos = _targetWaypoint.transform.position;
                            }
                            ViewManager.MapView.SummonEnemy(summonEnemyWave, summonPos, transform, _targetWaypoint, _goDown);
                        }
                    }
                    else {
                        Debug.LogWarning("no summon type enemy assigned to Map " + EnemyWave.MapId + ", wave " + EnemyWave.Wave + ", summoner id " + EnemyWave.EnemyId);
                    }
                }
                else {
                    UseEnemySkill();
                }
            }
        }

        /// <summary>
        /// The projectile prefab name comes from the enemy id. Damage is Attack × (1 + AttackBuff),
        /// truncated to int; example: 40 and 0.25 give 50. Nothing is fired if the target died
        /// before the event.
        /// </summary>
        public void UserEnemyAttack() {
            if (_targetObstacleView != null && !_targetObstacleView.IsDead()) {
                
                EnemyAttack enemyAttack = EffectManager.SpawnEnemyAttack("Enemy" + (Enemy.EnemyId).ToString() + "Attack", FirePoint, _facingRight);
                enemyAttack.Seek(_targetObstacleView.transform, (int)(EnemyWave.Attack * (1 + AttackBuff)));
            }
        }

        /// <summary>
        /// An enemy reaching the end of its path loses the game.
        /// </summary>
        public override void EndPath() {
            ViewManager.MapView.LoseGame();
        }

        /// <summary>
        /// Stops the targeting coroutine and releases the popover, so a pooled view keeps nothing
        /// from its last life.
        /// </summary>
        public override void OnDisable() {
            StopAllCoroutines();
            if (_enemyPopover != null) {
                _enemyPopover.AssignEnemyView(null);
                PopoverManager.Despawn(_enemyPopover.gameObject, 0f);
            }
        }

        /// <summary>
        /// The three renderers are captured in Init and layered around the enemy by
        /// UpdateEnemySortingOrder.
        /// </summary>
        protected Renderer EnemyBuffRenderer {
            get;
            set;
        }

        protected Renderer EnemyProtectRenderer {
            get;
            set;
        }

        protected Renderer EnemyDamageBuffRenderer {
            get;
            set;
        }

        /// <summary>
        /// Lower positions sort in front, and the random offset's y (divided by 66.5) counts too.
        /// The buff icons draw one step behind the enemy, the shield two steps behind, and the
        /// damage-over-time visual one step in front.
        /// </summary>
        public override void UpdateEnemySortingOrder() {
            if(EnemyRenderer != null) {
                EnemyRenderer.sortingOrder = yBase - (int)((transform.localPosition.y + _randomWaypointOffset.y / 66.5f + yOffset) * sortingMultiplier);
                if(EnemyBuffRenderer != null) {
                    EnemyBuffRenderer.sortingOrder = EnemyRenderer.sortingOrder - 1;
                }
                if(EnemyProtectRenderer != null) {
                    EnemyProtectRenderer.sortingOrder = EnemyRenderer.sortingOrder - 2;
                }
                if(EnemyDamageBuffRenderer != null) {
                    EnemyDamageBuffRenderer.sortingOrder = EnemyRenderer.sortingOrder + 1;
                }
            }
        }

    }

}
