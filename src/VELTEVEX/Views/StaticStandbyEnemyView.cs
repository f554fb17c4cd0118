/*
 * A standing enemy that casts a spell to make random towers disappear and otherwise attacks with a
 * frozen skill. CastSpell blocks the periodic skill and stores a callback; the cast_spell
 * animation event shows the element effect panel, and its completion runs DoCast. DoCast picks the
 * towers, CastTower sends a projectile at each, and TowerDisappear counts the towers' removal
 * callbacks down. When the count reaches zero, or no tower was picked,
 * FinishTowerDisappearCallback lifts the block and runs the stored callback.
 */
using VELTEVEX.Business;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VELTEVEX.Views
{
    public class StaticStandbyEnemyView : StandbyEnemyView
    {
        /// <summary>
        /// _finishCB and _stopActiveSkill last from CastSpell until the cast finishes;
        /// _affectTowerCount counts the tower removals still to come.
        /// </summary>
        System.Action _finishCB;
        bool _stopActiveSkill;
        int _affectTowerCount;

        public virtual void UseSkill()
        {
            CastSpell();
        }

        public void CastSpell(System.Action cb = null)
        {
            _stopActiveSkill = true;
            _finishCB = cb;
            EnemyAnimator.PlayAnimation(StaticEnemyAnimationType.CastSpell);
            EnemyAnimator.AppendAnimation("Idle", true);
        }

        public override void OnEnemyAnimatorEvent(string eventName)
        {
            switch (eventName)
            {
                case "cast_spell":
                    ViewManager.ElementEffectPanelView.Show();
                    ViewManager.ElementEffectPanelView.Init(ElementEffectPanelView.PlayIndex.Enemy, () =>
                    {
                        ViewManager.MapView.ResetYawnCountdown();
                        ViewManager.MapView.LoopPlayerAnimation("Panic");

                        DoCast();
                    });
                    break;
                // attack_frozen events apply the skill through UseEnemySkill.
                case "attack_frozen":
                    UseEnemySkill();
                    break;
            }
        }

        protected override bool UpdateActiveEnemySkill()
        {
            // The periodic attack starts only from Idle, and never while the choose-skill or
            // skill-damage panel is open or a cast is running.
            if (EnemyAnimator.CurrentAnimation != GetAnimationName("Idle")
                || ViewManager.ChooseSkillPanelView.isActiveAndEnabled
                || ViewManager.SkillDamagePanelView.isActiveAndEnabled
                || _stopActiveSkill)
            {
                return false;
            }

            return base.UpdateActiveEnemySkill();
        }

        protected override void PlayerSkillAttackAnimation()
        {
            EnemyAnimator.PlayAnimation(StaticEnemyAnimationType.AttackFrozen);
            EnemyAnimator.AppendAnimation("Idle", true);
        }

        void DoCast()
        {
            // The service gives the count and is told whether this is wave 1; the count is then
            // capped at the number of occupied slots.
            _affectTowerCount = UserService.GetRemoveTowerCount(UserService.UserData.CurrentWave == 1);

            // randomly choose towers to disappear
            List<TowerView> towers = new List<TowerView>();
            foreach (var towerView in ViewManager.TowerListView.TowerViewList)
            {
                if (towerView.UserTower != null)
                {
                    towers.Add(towerView);
                }
            }
            if (_affectTowerCount > towers.Count)
            {
                _affectTowerCount = towers.Count;
            }

            List<TowerView> affectTowersList = new List<TowerView>();
            // Each pick leaves the pool, so no tower is chosen twice: 5 occupied slots and a count
            // of 3 give 3 distinct towers.
            for (int i = 0; i < _affectTowerCount; i++)
            {
                var index = UnityEngine.Random.Range(0, towers.Count);
                var towerView = towers[index];
                affectTowersList.Add(towerView);
                towers.Remove(towerView);
            }
            towers.Clear();
            towers = null;

            if (affectTowersList == null || affectTowersList.Count == 0)
            {
                // With nothing to remove, the cast finishes at once inside the panel callback.
                FinishTowerDisappearCallback();
            }
            else
            {
                StartCoroutine(CastTower(affectTowersList));
            }

        }

        IEnumerator CastTower(List<TowerView> affectTowerList)
        {
            foreach (var towerView in affectTowerList)
            {
                // Each tower gets TowerDisappear as its removal callback before the projectile
                // seeking it is spawned; projectiles go out 0.5 s apart.
                towerView.SetRemoveTowerCB(TowerDisappear);

                EnemySkillEffect enemySkillEffect = EffectManager.SpawnEnemySkill(Enemy.EnemySkill.GetSkillPrefabName(), FirePoint, _facingRight);
                enemySkillEffect.Seek(towerView.transform, Enemy.EnemySkill);

                yield return new WaitForSeconds(0.5f);
            }
        }

        void TowerDisappear()
        {
            _affectTowerCount--;
            // The last removal refreshes tower buffs and waits 1.5 s before finishing the cast.
            if (_affectTowerCount <= 0)
            {
                ViewManager.TowerListView.RefreshTowerBuff();
                StartCoroutine(FinishTowerDisappear());
            }
        }

        IEnumerator FinishTowerDisappear()
        {
            yield return new WaitForSeconds(1.5f);
            FinishTowerDisappearCallback();
        }

        void FinishTowerDisappearCallback()
        {
            // Both are cleared before invoking so a callback that starts a new cast is not wiped
            // afterwards.
            _stopActiveSkill = false;
            if (_finishCB != null)
            {
                var callback = _finishCB;
                _finishCB = null;
                callback();
            }
        }

        public void SummonElementi()
        {
            EnemyAnimator.PlayAnimation(StaticEnemyAnimationType.SummonElementi);
            EnemyAnimator.AppendAnimation("Idle", true);
        }

        public void SummonElementus()
        {
            EnemyAnimator.PlayAnimation(StaticEnemyAnimationType.SummonElementus);
            EnemyAnimator.AppendAnimation("Idle", true);
        }
    }
}
