/*
 * Boss enemy that switches element at certain waypoints and takes damage according to that
 * element. A switch plays the old element's End and the new element's Start animations while game
 * time is frozen. During the freeze, Update advances the animator with unscaled time and restores
 * the game speed once those animations are done. Tower and player skills are ignored during a
 * switch. Animation names carry the current element as a prefix. In end-skill mode, element ratios
 * are ignored and player skill damage comes from the stored total damage. The path ends at
 * "BottomMiddleSpot" and then hands the boss to the map.
 */
using VELTEVEX.Business;
using System.Collections.Generic;
using UnityEngine;

namespace VELTEVEX.Views
{
  public class ElementAnimationType : EnemyAnimationType
  {
    public const string Summon = "Summon";
  }

  public class ElementBossAnimationType : ElementAnimationType
  {
    public const string DieExplosion = "DieExplosion";
    public const string End = "End";
    public const string Start = "Start";
  }

  public class ElementBossEnemyView : BossEnemyView
  {
    /// <summary>
    /// "Normal" is the neutral element, and its animation names carry no prefix.
    /// </summary>
    private string _element = "Normal";
    private bool _changingElement;
    private HashSet<string> _changeElementAnimationSet;
    private bool _isEndSkill;

    public override void Init(EnemyWave enemyWave, Transform initialWaypoint, Transform targetWaypoint = null, bool goDown = false)
    {
      // Reset before base.Init so the spawn and walk names built there have no prefix left over
      // from an earlier element.
      _isEndSkill = false;
      this.Element = "Normal";
      base.Init(enemyWave, initialWaypoint, targetWaypoint, goDown);

      _changingElement = false;
      _enemyPopover.SetDisableHealthBar(true);
    }

    private HashSet<string> ChangeElementAnimationSet
    {
      get
      {
        if (_changeElementAnimationSet == null)
        {
          _changeElementAnimationSet = new HashSet<string>();
        }
        return _changeElementAnimationSet;
      }
    }

    protected void ChangeElement(string element)
    {
      // The set is emptied even when the element is unchanged, and that case returns without
      // freezing time.
      ChangeElementAnimationSet.Clear();

      if (this.Element == element)
      {
        return;
      }

      // When leaving a real element, its End plays first and Start is queued behind it; from
      // Normal, Start plays at once.
      bool needAppend = false;
      if (this.Element != "Normal")
      {
        // Named before Element is reassigned, so a change from Fire to Ice plays "FireEnd", then
        // "IceStart", then "IceIdle".
        var endAnimationName = GetAnimationName(ElementBossAnimationType.End);
        EnemyAnimator.PlayAnimation(endAnimationName, false);
        ChangeElementAnimationSet.Add(endAnimationName);
        needAppend = true;
      }

      this.Element = element;

      if (this.Element == "Normal")
      {
        // Only reached from another element, so Idle waits for that element's End.
        EnemyAnimator.AppendAnimation(GetAnimationName("Idle"));
      }
      else
      {
        var startAnimationName = GetAnimationName(ElementBossAnimationType.Start);
        if (needAppend)
        {
          EnemyAnimator.AppendAnimation(startAnimationName, false);
        }
        else
        {
          EnemyAnimator.PlayAnimation(startAnimationName, false);
        }
        ChangeElementAnimationSet.Add(startAnimationName);

        EnemyAnimator.AppendAnimation(this.GetAnimationName("Idle"), true);
      }

      // Game time stops here; Update drives the animator by hand until the change animations
      // finish.
      Time.timeScale = 0f;
      _changingElement = true;
    }

    protected override void GoToTargetWayPoint(Transform targetWayPoint)
    {
      base.GoToTargetWayPoint(targetWayPoint);

      if (_currentWaypoint.name == "Waypoint_1" || _currentWaypoint.name == "Waypoint_8" || _currentWaypoint.name == "Waypoint_9")
      {
        // The random pick can equal the current element, and then ChangeElement returns without
        // any animation or freeze.
        ChangeElement(ElementType.GetRandomElement());
      }
    }

    protected override float GetElementAttRatio(string element)
    {
      // End-skill hits ignore element matchups.
      if (_isEndSkill)
      {
        return 1f;
      }
      return VELTEVEX.Business.Element.GetElementAttRatio(element, this.Element);
    }

    public override void EndPath()
    {
      ViewManager.MapView.ElementBossMeetEnd(this);
    }

    public string Element
    {
      get { return _element; }
      private set
      {
        _element = value;
      }
    }

    protected override string GetAnimationName(string animationName)
    {
      // The death animation is always DieExplosion, with no element prefix.
      if (animationName == "Die")
      {
        return ElementBossAnimationType.DieExplosion;
      }
      else
      {
        if (this.Element == "Normal")
        {
          return base.GetAnimationName(animationName);
        }
        else
        {
          // E.g. Element "Ice" with "Walk" gives "IceWalk".
          return string.Format("{0}{1}", this.Element, base.GetAnimationName(animationName));
        }
      }
    }

    public override void Update()
    {
      if (_changingElement)
      {
        // The animator only advances while the HUD is showing and no panel is open, so the freeze
        // lasts through menus.
        if (ViewManager.MainMenuView.CurrentMenuType == "HUD" && !ViewManager.HavePanelPopup())
        {
          EnemyAnimator.UpdateDelta(Time.unscaledDeltaTime);
          // The change ends once the current animation is no longer an End or Start name, i.e. the
          // appended Idle has begun.
          if (!ChangeElementAnimationSet.Contains(EnemyAnimator.CurrentAnimation))
          {
            _changingElement = false;
            ChangeElementAnimationSet.Clear();
            Time.timeScale = ViewManager.GameSpeed;
          }
        }
      }
      else
      {
        // Movement runs only outside a change.
        base.Update();
      }
    }

    public void SetTriggeringEndSkill(bool trigger)
    {
      _isEndSkill = trigger;
    }

    protected override long GetPlayerSkillDamage(UserPlayerSkill userPlayerSkill, float playerSkillBuff = 0)
    {
      if (_isEndSkill)
      {
        // The "Same" slot ratio is the default; the skill id picks an attacking element, and an
        // element ratio above 1 switches to "Good" while one below 1 switches to "Bad".
        float damageSlotRatio = UserService.GetSlotDamageRatio("SlotsDamageMultiplierSame");
        string element = "Normal";

        if (userPlayerSkill.PlayerSkillId == PlayerSkillId.AOEFreeze)
        {
          element = "Ice";
        }
        else if (userPlayerSkill.PlayerSkillId == PlayerSkillId.AOEDamage)
        {
          element = "Fire";
        }
        else if (userPlayerSkill.PlayerSkillId == PlayerSkillId.AOEIgnoreDefence)
        {
          element = "Lightning";
        }

        float attRatio = VELTEVEX.Business.Element.GetElementAttRatio(element, Element);

        if (attRatio > 1f)
        {
          //good element
          damageSlotRatio = UserService.GetSlotDamageRatio("SlotsDamageMultiplierGood");
        }
        else if (attRatio < 1f)
        {
          //bad element
          damageSlotRatio = UserService.GetSlotDamageRatio("SlotsDamageMultiplierBad");
        }

        // Stored total damage times the slot ratio, truncated, e.g. 1000 * 1.5 = 1500.
        return (long)(UserService.UserData.TempTotalDamage * damageSlotRatio);
      }
      return base.GetPlayerSkillDamage(userPlayerSkill, playerSkillBuff);
    }

    protected override string UsualEndPoint
    {
      get { return "BottomMiddleSpot"; }
    }

    public override void TakeTowerSkill(UserTower userTower, bool fromRight)
    {
      // Tower skills do nothing while the element changes; TakePlayerSkill below does the same.
      if (_changingElement)
      {
        return;
      }

      base.TakeTowerSkill(userTower, fromRight);
    }

    public override void TakePlayerSkill(UserPlayerSkill userPlayerSkill)
    {
      if (_changingElement)
      {
        return;
      }

      base.TakePlayerSkill(userPlayerSkill);
    }
  }
}
