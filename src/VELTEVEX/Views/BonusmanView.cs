/*
 * Moves the bonus NPC along fixed named map waypoints in reaction to changes of
 * UserBonusman.ActionType. Init subscribes OnActionTypeChanged, which plays an animation and hands
 * Move a two- or three-point path. Update then steps toward each point in turn. When the last
 * point is reached, GetNextWaypoint reports the next action through UserService: "Active" after
 * coming in, or "Cooldown" after leaving.
 */
using VELTEVEX.Business;
using Melsatra;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VELTEVEX.Views
{
  public class BonusmanView : BaseView
  {
    public NpcAnimator BonusmanAnimator;

    private List<Transform> _path;
    private Transform _targetWaypoint;
    private int _wayPointIndex;

    /// <summary>
    /// Per frame the NPC moves half of this times the frame time, about 0.83 units at 60 frames per
    /// second.
    /// </summary>
    private float _movementSpeed = 100;

    public UserBonusman UserBonusman { get; set; }

    public void Init()
    {
      UserBonusman = UserService.UserBonusman;
      BonusmanAnimator.Init(string.Empty, string.Empty);

      // Old subscriptions are dropped before subscribing again, and OnDestroy drops them too.
      ClearDisposables();
      AddDisposable(PropertyWeakSubscription.Subscribe(UserBonusman, () => UserBonusman.ActionType, OnActionTypeChanged));
    }

    public void Move(List<Transform> path)
    {
      _wayPointIndex = 0;
      _path = path;
      // First() throws on an empty path; every path built in this class has at least two points,
      // and the NPC first walks to that point from wherever it stands.
      _targetWaypoint = _path.First();

      UpdateCharacterOrientation();
    }

    public void OnActionTypeChanged()
    {
      switch (UserBonusman.ActionType)
      {
        case "Come":
          ViewManager.TransitionOverlayView.ShowNPCAppearOverlay(false, null);
          BonusmanAnimator.PlayAnimation("Walk");
          this.Move(new List<Transform>
            {
              ViewManager.MapView.WaypointDict["NpcEntrance"],
              ViewManager.MapView.WaypointDict["NpcTriggerSpot"],
              ViewManager.MapView.WaypointDict["NpcSpot"],
            });
          break;

        case "Active":
          // On arrival, towers drop their targets and debuffs and the NPC idles before the panel
          // is shown and initialised.
          ViewManager.TowerListView.TowerClearTargetAndDebuff();
          this.BonusmanAnimator.PlayAnimation("Idle");
          ViewManager.BonusmanPanelView.Show();
          ViewManager.BonusmanPanelView.Init();
          break;

        case "Leave":
          BonusmanAnimator.PlayAnimation("Walk");
          this.Move(new List<Transform>
            {
              ViewManager.MapView.WaypointDict["NpcSpot"],
              ViewManager.MapView.WaypointDict["NpcEntrance"],
            });
          break;

        case "LeaveSadly":
          BonusmanAnimator.PlayAnimation("WalkSad");
          this.Move(new List<Transform>
            {
              ViewManager.MapView.WaypointDict["NpcSpot"],
              ViewManager.MapView.WaypointDict["NpcEntrance"],
            });
          break;

      }
    }

    public void Update()
    {
      // Stays still until the first Move sets a target.
      if (this._targetWaypoint == null)
      {
        return;
      }

      Vector3 direction = _targetWaypoint.position - transform.position;
      var distanceThisFrame = _movementSpeed * Time.deltaTime / 2;
      this.transform.Translate(direction.normalized * distanceThisFrame, Space.Self);

      if (Vector3.Distance(transform.position, _targetWaypoint.position) <= distanceThisFrame)
      {
        this.transform.position = _targetWaypoint.position;
        GetNextWaypoint();
      }
    }

    private void GetNextWaypoint()
    {
      // At the last index the path is finished, and only Come, Leave and LeaveSadly report a
      // follow-up action.
      if (_wayPointIndex >= _path.Count - 1)
      {
        switch (UserBonusman.ActionType)
        {
          case "Come":
            UserService.UpdateBonusmanAction("Active", false);
            break;

          case "Leave":
          case "LeaveSadly":
            UserService.UpdateBonusmanAction("Cooldown", false);
            break;
        }
        return;
      }

      _wayPointIndex++;
      _targetWaypoint = _path[_wayPointIndex];

      // On the way in, the player animation starts just as the NPC leaves NpcTriggerSpot for
      // NpcSpot.
      if (UserBonusman.ActionType == "Come" && _targetWaypoint.name == "NpcSpot")
      {
        ViewManager.MapView.PlayPlayerAnimation("BonusmanEnter");
      }

      UpdateCharacterOrientation();
    }

    private void UpdateCharacterOrientation()
    {
      if (this._targetWaypoint != null)
      {
        // Unlike the enemy views there is no dead zone; any horizontal difference flips the
        // facing.
        if (_targetWaypoint.transform.position.x > transform.position.x)
        {
          BonusmanAnimator.FlipAnimation(true);
        }
        else if (_targetWaypoint.transform.position.x < transform.position.x)
        {
          BonusmanAnimator.FlipAnimation(false);
        }
      }
    }

    public void OnDestroy()
    {
      ClearDisposables();
    }
  }
}
