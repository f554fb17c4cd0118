/*
 * Enemy behaviour for units that walk the map path until HeroSpot, then stand there and use their
 * skill on a cooldown. Update acts only while the wave is active: with a target it moves toward
 * it, and after the target is cleared at HeroSpot it only ticks the skill. The skill animation
 * raises a skill_attack event, and OnEnemyAnimatorEvent then either summons a weighted-random
 * enemy wave at fixed waypoints or applies the skill through UseEnemySkill.
 */
using UnityEngine;
using VELTEVEX.Business;
using System.Linq;

namespace VELTEVEX.Views
{
    public class StandbyEnemyView : BaseEnemyView
    {
        protected override void GetNextWaypoint()
        {
            // Reaching HeroSpot ends the path: the null target makes Update switch to the skill
            // cooldown alone.
            if (_currentWaypoint.name == "HeroSpot")
            {
                _targetWaypoint = null;
                EndPath();
                EnemyAnimator.PlayAnimation("Idle", true);
                UpdateEnemySortingOrder();
            }
            else
            {
                // _goDown is passed by reference, so the map can change it while it chooses the
                // next waypoint.
                _targetWaypoint = ViewManager.MapView.GetNextWaypoint(EnemyWave, _currentWaypoint, ref _goDown);
            }
        }

        protected virtual void PlayerSkillAttackAnimation()
        {
            EnemyAnimator.PlayAnimation("SkillAttack");
            EnemyAnimator.AppendAnimation("Idle", true);
        }

        protected virtual bool UpdateActiveEnemySkill()
        {
            // StandbySpeed is uses per second; zero or less turns the standing skill off.
            if (ActiveEnemySkill != null && ActiveEnemySkill.StandbySpeed > 0)
            {
                if (_enemySkillCooldown > 0)
                {
                    _enemySkillCooldown -= Time.deltaTime;
                }
                if (_enemySkillCooldown <= 0)
                {
                    // Targeted skill types wait until this enemy has a tower target, and
                    // untargeted ones fire as soon as they are ready; the cooldown stays at or
                    // below zero while waiting, so the skill fires on the first frame a target
                    // exists.
                    if (!UserService.IsTargetEnemySkill(ActiveEnemySkill.EnemySkillType) || _targetTowerView != null)
                    {
                        PlayerSkillAttackAnimation();

                        // The cooldown is the reciprocal of the speed: StandbySpeed 0.5 gives a 2
                        // s wait. Returning true means an attack animation started.
                        _enemySkillCooldown = 1 / ActiveEnemySkill.StandbySpeed;
                        return true;
                    }
                }
            }
            return false;
        }

        public override void Update()
        {
            if (UserService.UserData.ActionType != PlayerGoActionTypes.WaveActive)
                return;

            if (_targetWaypoint == null)
            {
                UpdateActiveEnemySkill();
                return;
            }

            // 計算出前往目標座標需要的朝向及每偵需要移動的距離
            Vector3 direction = _targetWaypoint.position - transform.position;
            // Half of _movementSpeed is applied per second, scaled by frame time.
            float distancePerFrame = _movementSpeed * Time.deltaTime / 2f;

            // 朝向目標座標移動
            transform.Translate(direction.normalized * distancePerFrame, Space.Self);

            // 到目標座標後，前往下一個座標
            if (Vector3.Distance(transform.position, _targetWaypoint.position) <= distancePerFrame)
            {
                // The arrival step runs before GetNextWaypoint, which picks the next target from
                // _currentWaypoint.
                GoToTargetWayPoint(_targetWaypoint);
                GetNextWaypoint();
            }
        }

        public override void OnEnemyAnimatorEvent(string eventName)
        {
            switch (eventName)
            {
                case "skill_attack":
                    switch (ActiveEnemySkill.EnemySkillType)
                    {
                        case EnemySkillTypeTypes.Summon:
                        case EnemySkillTypeTypes.SummonForward:
                            // When the map refuses more enemies, this summon event does nothing.
                            if (!ViewManager.MapView.CanSummonEnemy())
                            {
                                break;
                            }
                            // 根據 summon weight 隨機選出要 summon 的敵人
                            var totalWeight = SummonEnemyWaveList.Sum(x => x.SummonWeight);
                            // The loop subtracts weights until the roll fits: weights 1 and 3 give
                            // a total of 4, and a roll of 2.5 skips the first (2.5 > 1), leaves
                            // 1.5 and picks the second.
                            var roll = Random.value * totalWeight;

                            EnemyWave summonEnemyWave = null;
                            foreach (var enemyWave in SummonEnemyWaveList)
                            {
                                if (roll <= enemyWave.SummonWeight)
                                {
                                    summonEnemyWave = enemyWave;
                                    break;
                                }
                                roll -= enemyWave.SummonWeight;
                            }

                            // An empty list gives a total of 0, no pass through the loop, and ends
                            // in the warning below.
                            if (summonEnemyWave != null)
                            {
                                // Summon spawns at HeroSpot heading for Waypoint_3; SummonForward
                                // starts at Waypoint_3 or Waypoint_2 with even odds and heads for
                                // Waypoint_1.
                                if (ActiveEnemySkill.EnemySkillType == EnemySkillTypeTypes.Summon)
                                {
                                    ViewManager.MapView.SummonEnemy(summonEnemyWave, ViewManager.MapView.WaypointDict["HeroSpot"].position, ViewManager.MapView.WaypointDict["HeroSpot"], ViewManager.MapView.WaypointDict["Waypoint_3"]);
                                }
                                else if (ActiveEnemySkill.EnemySkillType == EnemySkillTypeTypes.SummonForward)
                                {
                                    var startWaypoint = Random.value > 0.5f ? ViewManager.MapView.WaypointDict["Waypoint_3"] : ViewManager.MapView.WaypointDict["Waypoint_2"];
                                    ViewManager.MapView.SummonEnemy(summonEnemyWave, startWaypoint.position, startWaypoint, ViewManager.MapView.WaypointDict["Waypoint_1"]);
                                }
                            }
                            else
                            {
                                Debug.LogWarning("no summon type enemy assigned to Map " + EnemyWave.MapId + ", wave " + EnemyWave.Wave + ", summoner id " + EnemyWave.EnemyId);
                            }

                            break;
                        default:
                            UseEnemySkill();
                            break;
                    }
                    break;
            }
        }
    }
}
