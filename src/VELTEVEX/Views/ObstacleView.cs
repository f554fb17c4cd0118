/*
 * Drives one obstacle's Spine animation and collider from a health value copied from its
 * UserObstacle. Init copies the stored health, takes full health from a player skill or the
 * obstacle data, swaps the skeleton asset for the skill level, and picks one of four damage stages
 * by thirds of that full value. TakeDamage lowers health and plays a hit or break clip for the
 * stage boundary crossed; reaching zero removes the obstacle through the user service and turns
 * the collider off. Restores come from a skill property change or from TriggerRestoreObstacle;
 * each stops running coroutines first and ends in ResetObstacle, which refills health and writes
 * it back.
 */
using VELTEVEX.Business;
using Melsatra;
using Spine.Unity;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace VELTEVEX.Views
{
    public class ObstacleView : BaseView
    {
        public ObstacleAnimator ObstacleAnimator;
        public BoxCollider ObstacleCollider;
        public Spine.Unity.SkeletonDataAsset[] ObstacleDataAssets;
        /// <summary>
        /// _health is the live value; _baseHealth is full health and the denominator of every stage
        /// threshold, so it is set before any stage is chosen.
        /// </summary>
        int _health, _baseHealth;
        /// <summary>
        /// Set by whoever starts a restore: true plays the Restore clip before looping Stage1,
        /// false jumps straight to Stage1.
        /// </summary>
        bool _animate;

        public UserObstacle UserObstacle { get; set; }

        public void Init(UserObstacle userObstacle)
        {
            UserObstacle = userObstacle;
            _health = UserObstacle.Health;
            UpdateBaseHealth();
            ResetSkeletonData();
            // An obstacle loaded at zero health starts with its collider off, so physics queries
            // no longer find it.
            ObstacleCollider.enabled = _health > 0;
            // Stages split full health into thirds: with a base of 90, health 61 to 90 is Stage1,
            // 31 to 60 is Stage2, 1 to 30 is Stage3, and 0 or less is Stage4.
            if (_health > _baseHealth * 2f / 3f)
            {
                ObstacleAnimator.Init("Stage1");
            }
            else if (_health <= _baseHealth * 2f / 3f && _health > _baseHealth * 1f / 3f)
            {
                ObstacleAnimator.Init("Stage2");
            }
            else if (_health <= _baseHealth * 1f / 3f && _health > 0)
            {
                ObstacleAnimator.Init("Stage3");
            }
            else
            {
                ObstacleAnimator.Init("Stage4");
            }

            // Restores whenever the model's RestoreTriggerBySkill changes; the subscription is
            // held with this view's disposables.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserObstacle, () => UserObstacle.RestoreTriggerBySkill, OnTriggerRestoreBySkill));

        }

        void UpdateBaseHealth()
        {
            // Full health is the skill upgrade's Amount, truncated to int, when an upgrade exists;
            // otherwise it is the obstacle definition's Health.
            var userPlayerSkillHealth = UserService.GetUserPlayerSkill(PlayerSkillId.CoinObstacleLevelUp);
            if (userPlayerSkillHealth != null && userPlayerSkillHealth.CurrentPlayerSkillUpgrade != null) // 當技能為200%時，障礙物耐久度改為數值，保證回覆符合耐久狀態
                _baseHealth = (int)userPlayerSkillHealth.CurrentPlayerSkillUpgrade.Amount;
            else
                _baseHealth = UserObstacle.Obstacle.Health;
        }

        void ResetSkeletonData()
        {
            var userPlayerSkillHealth = UserService.GetUserPlayerSkill(PlayerSkillId.CoinObstacleLevelUp);
            // Upgrade level N selects ObstacleDataAssets[N - 1], so level 1 uses the first asset;
            // levels past the end of the array keep the current skeleton.
            if (userPlayerSkillHealth != null && userPlayerSkillHealth.CurrentPlayerSkillUpgrade != null && userPlayerSkillHealth.CurrentPlayerSkillUpgrade.Level - 1 < ObstacleDataAssets.Length)
            {
                // The animator is initialised with empty clip names when it has no
                // SkeletonAnimation yet, so there is one to take the new asset.
                if (ObstacleAnimator.SkeletonAnimation == null)
                    ObstacleAnimator.Init(string.Empty, string.Empty);
                ObstacleAnimator.SkeletonAnimation.skeletonDataAsset = ObstacleDataAssets[userPlayerSkillHealth.CurrentPlayerSkillUpgrade.Level - 1];
                // Clearing the asset's loaded data and then initialising again rebuilds the
                // skeleton from the swapped asset.
                ObstacleAnimator.SkeletonAnimation.skeletonDataAsset.Clear();
                ObstacleAnimator.SkeletonAnimation.Initialize(true);
            }
        }

        void OnTriggerRestoreBySkill()
        {
            // Cancels any pending CheckRestoreObstacle or earlier skill restore, so only this
            // restore runs.
            StopAllCoroutines();
            _animate = true;
            UpdateBaseHealth();
            ResetSkeletonData();
            // Health is refilled and saved right away, before the visual reset that may have to
            // wait until the game is unpaused.
            _health = _baseHealth;
            UpdateUserObstacle();
            StartCoroutine(RestoreBySkill());
        }

        IEnumerator RestoreBySkill()
        {
            while (true)
            {
                // While timeScale is 0 it waits one frame at a time; WaitForEndOfFrame still
                // completes during a pause, unlike scaled WaitForSeconds.
                if (Time.timeScale > 0)
                {
                    ResetObstacle();
                    break;
                }
                else
                    yield return new WaitForEndOfFrame();
            }
        }

        public void TakeDamage(int damage)
        {
            // Hits on a dead obstacle are ignored, so removal and the final break clip happen only
            // on the lethal hit.
            if (IsDead())
            {
                return;
            }
            // prevHealth gives the stage the hit started in, and the new _health gives the stage
            // it ends in.
            int prevHealth = _health;
            _health -= damage;
            if (_health <= 0)
            {
                Debug.Log("obstacle " + UserObstacle.Slot + " break!");
                UserService.RemoveUserObstacle(UserObstacle);
                ObstacleCollider.enabled = false;
            }

            // A hit that skips stages plays only the break clip of the last boundary crossed: with
            // a base of 90, going from 80 to 20 plays Stage2Break and then loops Stage3.
            if (prevHealth > _baseHealth * 2f / 3f)
            {
                if (_health > _baseHealth * 2f / 3f)
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage1Hit");
                    ObstacleAnimator.AppendAnimation("Stage1", true);
                }
                else if (_health > _baseHealth / 3f)
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage1Break");
                    ObstacleAnimator.AppendAnimation("Stage2", true);
                }
                else if (_health > 0)
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage2Break");
                    ObstacleAnimator.AppendAnimation("Stage3", true);
                }
                else
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage3Break");
                    ObstacleAnimator.AppendAnimation("Stage4", true);
                }
            }
            else if (prevHealth > _baseHealth / 3f)
            {
                if (_health > _baseHealth / 3f)
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage2Hit");
                    ObstacleAnimator.AppendAnimation("Stage2", true);
                }
                else if (_health > 0)
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage2Break");
                    ObstacleAnimator.AppendAnimation("Stage3", true);
                }
                else
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage3Break");
                    ObstacleAnimator.AppendAnimation("Stage4", true);
                }
            }
            else if (prevHealth > 0)
            {
                if (_health > 0)
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage3Hit");
                    ObstacleAnimator.AppendAnimation("Stage3", true);
                }
                else
                {
                    ObstacleAnimator.StopAnimation();
                    ObstacleAnimator.PlayAnimation("Stage3Break");
                    ObstacleAnimator.AppendAnimation("Stage4", true);
                }
            }
        }

        public void SetAlpha(float alpha)
        {
            ObstacleAnimator.SkeletonAnimation.skeleton.SetColor(new Color(1f, 1f, 1f, alpha));
        }

        public bool IsDead()
        {
            return _health <= 0;
        }

        /// <summary>
        /// True whenever health is below full base health.
        /// </summary>
        public bool IsTakenDamage()
        {
            return _health < _baseHealth;
        }

        /// <summary>
        /// Pushes the view's health into the stored UserObstacle; TakeDamage does not call this
        /// itself.
        /// </summary>
        public void UpdateUserObstacle()
        {
            UserService.SetUserObstacleHealth(UserObstacle, _health);
        }

        public void TriggerRestoreObstacle(bool animate = true)
        {
            StopAllCoroutines();
            // The flag is read later by ResetObstacle, after the enemy check passes.
            _animate = animate;
            StartCoroutine(CheckRestoreObstacle());
        }

        void ResetObstacle()
        {
            _health = _baseHealth;
            UpdateUserObstacle();
            // Turns back on the collider that a lethal hit turned off.
            ObstacleCollider.enabled = true;
            if (_animate)
            {
                ObstacleAnimator.PlayAnimation("Restore");
                ObstacleAnimator.AppendAnimation("Stage1", true);
            }
            else
            {
                ObstacleAnimator.PlayAnimation("Stage1", true);
            }
        }

        public IEnumerator CheckRestoreObstacle()
        {
            while (true)
            {
                // 判斷範圍內有沒有怪，沒有則該障礙物復原
                Collider[] enemyColliders = Physics.OverlapSphere(transform.position, 99.75f);
                // Any collider tagged Enemy within a radius of 99.75 of the obstacle postpones the
                // restore until the next poll.
                if (!enemyColliders.Any(x => x.tag == "Enemy"))
                {
                    ResetObstacle();
                    break;
                }

                // While it waits, the broken Stage4 loop is started only when it isn't already
                // playing, so it isn't restarted on each poll.
                if (ObstacleAnimator.CurrentAnimation != "Stage4")
                {
                    ObstacleAnimator.PlayAnimation("Stage4", true);
                }

                // 每0.1秒判斷一次
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
