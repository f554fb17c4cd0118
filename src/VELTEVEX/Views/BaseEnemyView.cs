/*
 * Base view for an enemy that walks a waypoint path, fires its active skill on animator events and
 * keeps its draw order in step with its height on screen. Init resolves the Enemy from the wave
 * and picks the opening animations. It reads the active skill, then either starts a coroutine that
 * keeps choosing a nearby tower as the skill target or loads the summon waves. Update moves toward
 * the current target waypoint only while the user's action type is "WaveActive". On arrival it
 * snaps onto the waypoint and asks the map for the next one, calling EndPath once the waypoint
 * named by UsualEndPoint is reached. Subclasses change behaviour through GetAnimationName,
 * UsualEndPoint, GoToTargetWayPoint and EndPath.
 */
using VELTEVEX.Business;
using Melsatra;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VELTEVEX.Views
{
  public abstract class BaseEnemyView : BaseView
  {
    public EnemyAnimator EnemyAnimator;
    public GameObject EnemyContainer;
    public List<EnemyWave> SummonEnemyWaveList = new List<EnemyWave>();

    public SpriteRenderer Shadow;
    /// <summary>
    /// Inputs to UpdateEnemySortingOrder: at local y 0 the order is 150 - (int)(8.25 * 10) = 68,
    /// and at y 2 it is 150 - 102 = 48, so enemies lower on screen get a higher order and draw in
    /// front.
    /// </summary>
    protected float yOffset = 8.25f;
    protected int yBase = 150;
    protected int sortingMultiplier = 10;

    protected float _movementSpeed;
    protected Transform _targetWaypoint;
    protected Transform _currentWaypoint;
    protected bool _goDown;

    protected TowerView _previousTargetTowerView;
    protected TowerView _targetTowerView;
    protected float _enemySkillCooldown;
    protected bool _facingRight;

    public Transform FirePoint;

    public EnemyWave EnemyWave { get; set; }

    public Enemy Enemy { get; set; }

    public EnemySkill ActiveEnemySkill { get; set; }

    public virtual void Init(EnemyWave enemyWave, Transform initialWaypoint, Transform targetWaypoint = null, bool goDown = false)
    {
      _targetTowerView = null;
      EnemyWave = enemyWave;
      Enemy = UserService.GetEnemy(EnemyWave.EnemyId);

      // Animation choice uses Enemy.EnemyType, while the shadow scale below uses the wave's
      // EnemyType, so the two switches can differ.
      if (Enemy.EnemyType == "Static")
      {
        EnemyAnimator.Init(Enemy.EnemyId, GetAnimationName("Spawn"), false);
        EnemyAnimator.AppendAnimation(GetAnimationName("Walk"), true);
      }
      else if (Enemy.EnemyType == "MiddleLong" || Enemy.EnemyType == "ElementBoss")
      {
        EnemyAnimator.Init(Enemy.EnemyId, GetAnimationName(ElementAnimationType.Summon), false);
        EnemyAnimator.AppendAnimation(GetAnimationName("Walk"), true);
      }
      else
      {
        EnemyAnimator.Init(Enemy.EnemyId, GetAnimationName("Walk"), true);
      }
      // Cached for UpdateEnemySortingOrder; while it is null, sorting updates do nothing.
      EnemyRenderer = EnemyAnimator.GetComponent<Renderer>();

      // Each Init starts from an empty summon list; only summon skills fill it again below.
      SummonEnemyWaveList.Clear();

      ActiveEnemySkill = Enemy.GetActiveSkill();
      if (ActiveEnemySkill != null)
      {
        // Cooldown in seconds is the inverse of the skill speed, e.g. Speed 2 gives 0.5; a Speed
        // of 0 gives float infinity rather than an exception.
        _enemySkillCooldown = 1.0f / ActiveEnemySkill.Speed;
        if (UserService.IsTargetEnemySkill(ActiveEnemySkill.EnemySkillType))
        {
          // This loop runs until OnDisable stops all coroutines.
          StartCoroutine(UpdateTargetTower());
        }
        else if (ActiveEnemySkill.EnemySkillType == "Summon" || ActiveEnemySkill.EnemySkillType == "SummonForward")
        {
          SummonEnemyWaveList = UserService.GetSummonEnemyWaveList(EnemyWave);
        }
      }

      _currentWaypoint = initialWaypoint;
      _movementSpeed = enemyWave.MovementSpeed;

      switch (enemyWave.EnemyType)
      {
        case "Middle":
          this.Shadow.transform.localScale = Vector3.one * 1.2F;
          break;

        case "Hero":
          this.Shadow.transform.localScale = Vector3.one * 1.5F;
          break;

        default:
          this.Shadow.transform.localScale = Vector3.one;
          break;
      }

      this.EnemyAnimator.SetEventCallback(OnEnemyAnimatorEvent);

      // A caller that passes a target resumes the walk from there with its own goDown flag and
      // skips the map lookup.
      if (targetWaypoint != null)
      {
        this._targetWaypoint = targetWaypoint;
        this._goDown = goDown;
        this.UpdateCharacterOrientation();
        return;
      }
      // If the initial waypoint already has the end name, this calls EndPath straight away.
      this.GetNextWaypoint();
    }

    public virtual void Update()
    {
      if (this._targetWaypoint == null)
      {
        return;
      }

      if (UserService.UserData.ActionType != "WaveActive")
      {
        return;
      }

      Vector3 direction = _targetWaypoint.position - transform.position;
      // Half of speed times frame time, e.g. speed 100 at 0.02 s per frame moves 1 unit.
      var distanceThisFrame = _movementSpeed * Time.deltaTime / 2;
      this.transform.Translate(direction.normalized * distanceThisFrame, Space.Self);

      // The arrival test uses the same step length, so the enemy snaps onto the waypoint instead
      // of overshooting and swinging back.
      if (Vector3.Distance(transform.position, _targetWaypoint.position) <= distanceThisFrame)
      {
        GoToTargetWayPoint(_targetWaypoint);
        GetNextWaypoint();
      }
    }

    protected virtual void GoToTargetWayPoint(Transform targetWayPoint)
    {
      this.transform.position = targetWayPoint.position;
      this._currentWaypoint = targetWayPoint;
    }

    protected virtual string UsualEndPoint
    {
      get { return "Exit"; }
    }

    protected virtual void GetNextWaypoint()
    {
      // The end is detected by waypoint name, and subclasses can change that name.
      if (_currentWaypoint.name == UsualEndPoint)
      {
        this.EndPath();
        return;
      }

      // The map picks the next waypoint for this wave and may change _goDown through the ref
      // argument.
      this._targetWaypoint = ViewManager.MapView.GetNextWaypoint(this.EnemyWave, _currentWaypoint, ref _goDown);
      this.UpdateCharacterOrientation();
    }

    protected virtual void UpdateCharacterOrientation()
    {
      if (this._targetWaypoint != null)
      {
        // A 1-unit dead zone keeps the current facing when the move is nearly vertical.
        if (_targetWaypoint.position.x - transform.position.x > 1.0f)
        {
          EnemyAnimator.FlipAnimation(true);
          _facingRight = true;
        }
        else if (_targetWaypoint.position.x - transform.position.x < -1.0f)
        {
          EnemyAnimator.FlipAnimation(false);
          _facingRight = false;
        }
      }
    }

    protected System.Collections.IEnumerator UpdateTargetTower()
    {
      while (true)
      {
        if (_targetTowerView == null)
        {
          // This is a deferred query over towers with a UserTower within skill range, measured in
          // local positions, and it is evaluated again each time it is enumerated.
          var towerViewList = ViewManager.TowerListView.TowerViewList.Where(x => Vector3.Distance(this.transform.localPosition, x.transform.localPosition) <= ActiveEnemySkill.Range && x.UserTower != null);
          // A tower other than the last target is picked at random; if only the previous tower is
          // in range, the fallback below picks it again.
          _targetTowerView = towerViewList.Where(x => x != this._previousTargetTowerView).OrderBy(x => Random.value).FirstOrDefault();
          if (_targetTowerView == null && towerViewList.Count() > 0)
          {
            _targetTowerView = towerViewList.OrderBy(x => Random.value).FirstOrDefault();
          }
          // The target is only replaced while it is null, and UseEnemySkill clears it after each
          // shot, so successive shots prefer different towers.
          _previousTargetTowerView = _targetTowerView;
        }
        yield return new WaitForSeconds(.2f);
      }
    }

    public virtual void OnEnemyAnimatorEvent(string eventName)
    {
      switch (eventName)
      {
        case "skill_attack":
          UseEnemySkill();
        break;

        case "explode":
          Explode();
        break;
      }
    }

    public void Explode()
    {
      if (this.Enemy.EnemySkill != null)
      {
        var enemySkill = this.Enemy.EnemySkill;
        switch (enemySkill.EnemySkillType)
        {
          case "FireSelfExplode":
          case "LightningSelfExplode":
          case "IceSelfExplode":
            // The search radius is the skill's ImpactRadius scaled by 66.5, against 3D physics
            // colliders.
            Collider[] colliders = Physics.OverlapSphere(this.transform.position, enemySkill.ImpactRadius * 66.5f);
            foreach (Collider collider in colliders)
            {
              if (collider.tag == "Enemy")
              {
                // True when the exploding enemy lies to the right of the victim.
                var targetOrientationRight = this.transform.position.x > collider.transform.position.x;
                var enemyView = collider.transform.GetComponent<EnemyView>();
                // The exploder itself and enemies already dead are skipped.
                if (enemyView != this && !enemyView.IsDead())
                {
                  if (enemySkill.EnemySkillType == "IceSelfExplode")
                  {
                    enemyView.AddFreezeBuff(enemySkill.Duration);
                  }
                  else if (enemySkill.EnemySkillType == "LightningSelfExplode")
                  {
                    enemyView.AddStunBuff(enemySkill.Duration);
                  }
                  else if (enemySkill.EnemySkillType == "FireSelfExplode")
                  {
                    // Fire also adds a red damage buff worth half the direct hit, e.g. wave Health
                    // 1000 and Amount 0.2 give a 100 buff.
                    enemyView.AddToDamageBuffList(DamageBuffType.FireRedBuff, (long)(this.EnemyWave.Health * enemySkill.Amount * .5F), 1.0f, enemySkill.Duration);
                  }
                  // Each of the three types then deals wave Health times Amount, truncated to
                  // long, e.g. 1000 * 0.2 = 200.
                  enemyView.TakeDamage((long)(this.EnemyWave.Health * enemySkill.Amount), false, false, targetOrientationRight, Enemy.Element);
                }
              }
            }

            break;
        }
      }
    }

    public virtual void UseEnemySkill()
    {
      // Area and support skills are passed to the map; any other type fires a projectile at the
      // chosen tower. The projectile fires only when a tower is selected, and clearing the target
      // lets the coroutine pick the next one.
      switch (ActiveEnemySkill.EnemySkillType)
      {
        case "DefenceBuff":
        case "SpeedBuff":
        case "DefenceSpeedBuff":
        case "Charge":
        case "ChargeAndAttackBuff":
        case "ProtectBuff":
        case "SlowAllTower":
        case "HealEnemy":
          ViewManager.MapView.CastEnemySkill(ActiveEnemySkill);
          break;

        default:
          if (_targetTowerView != null)
          {
            var skillEffect = EffectManager.SpawnEnemySkill(ActiveEnemySkill.GetSkillPrefabName(), FirePoint, _facingRight);
            skillEffect.Seek(_targetTowerView.transform, ActiveEnemySkill);
            _targetTowerView = null;
          }
          break;
      }
    }

    public virtual void EndPath()
    {
    }

    public virtual void OnDisable()
    {
      // Stops the tower-targeting coroutine started in Init.
      this.StopAllCoroutines();
    }

    public virtual float GetAnimationDuration(string animationName)
    {
      return EnemyAnimator.GetDuration(GetAnimationName(animationName));
    }

    protected Renderer EnemyRenderer { get; set; }
    public virtual void UpdateEnemySortingOrder()
    {
      if (EnemyRenderer != null)
      {
        EnemyRenderer.sortingOrder = yBase - (int)((this.transform.localPosition.y + yOffset) * sortingMultiplier);
      }
    }

    /// <summary>
    /// Identity here; subclasses map base names to their own animation names.
    /// </summary>
    protected virtual string GetAnimationName(string animationName)
    {
      return animationName;
    }
  }
}
