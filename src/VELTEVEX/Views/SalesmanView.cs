/*
 * Moves the salesman NPC along map waypoints in step with the UserSalesman's ActionType. A
 * property subscription drives each change: Come walks in and Leave or LeaveSadly walk out through
 * Move, while Active stops tower combat and opens a sales panel. Update steps toward the current
 * waypoint each frame and GetNextWaypoint advances along the path. At the end of a path it reports
 * the next state, Active or Cooldown, to the user service.
 */
using VELTEVEX.Business;
using Melsatra;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VELTEVEX.Views
{
    public class SalesmanView : BaseView
    {
        public NpcAnimator SalesmanAnimator;

        public UserSalesman UserSalesman { get; set; }

        /// <summary>
        /// Path state set by Move; _targetWaypoint stays null until the first Move, which keeps
        /// Update idle.
        /// </summary>
        List<Transform> _path;
        Transform _targetWaypoint;
        int _wayPointIndex;

        /// <summary>
        /// Units per second before Update halves it, so the walk speed comes out at 50 units per
        /// second.
        /// </summary>
        float _movementSpeed = 100f;

        public void Init()
        {
            UserSalesman = UserService.UserSalesman;
            SalesmanAnimator.Init(string.Empty, string.Empty);
            // Dropping old subscriptions first keeps repeated Init calls from stacking handlers.
            ClearDisposables();
            AddDisposable(PropertyWeakSubscription.Subscribe(UserSalesman, () => UserSalesman.ActionType, OnActionTypeChanged));
        }

        public void Move(List<Transform> path)
        {
            _wayPointIndex = 0;
            _path = path;
            // First() throws on an empty list, so every path passed in needs at least one
            // waypoint.
            _targetWaypoint = _path.First();
            UpdateCharacterOrientation();
        }

        public void OnActionTypeChanged()
        {
            switch (UserSalesman.ActionType)
            {
                case SalesmanActionTypes.Come:
                    ViewManager.TransitionOverlayView.ShowNPCAppearOverlay(true);
                    SalesmanAnimator.PlayAnimation("Walk", true);
                    Move(new List<Transform>()
                    {
                        ViewManager.MapView.WaypointDict["NpcEntrance"],
                        ViewManager.MapView.WaypointDict["NpcTriggerSpot"],
                        ViewManager.MapView.WaypointDict["NpcSpot"]
                    });
                    break;
                case SalesmanActionTypes.Active:
                    // Towers drop their targets and debuffs while the shop is open.
                    ViewManager.TowerListView.TowerClearTargetAndDebuff();
                    SalesmanAnimator.PlayAnimation("Idle", true);
                    // Without an offer the bundle panel opens, otherwise SalesmanPanelView; each
                    // panel is shown before its Init runs.
                    if (UserSalesman.SalesmanOffer == null)
                    {
                        ViewManager.SalesmanBundlePanelView.Show();
                        ViewManager.SalesmanBundlePanelView.Init();
                    }
                    else
                    {
                        ViewManager.SalesmanPanelView.Show();
                        ViewManager.SalesmanPanelView.Init();
                    }
                    break;
                case SalesmanActionTypes.Leave:
                    SalesmanAnimator.PlayAnimation("Walk", true);
                    Move(new List<Transform>()
                    {
                        ViewManager.MapView.WaypointDict["NpcSpot"],
                        ViewManager.MapView.WaypointDict["NpcEntrance"]
                    });
                    break;
                case SalesmanActionTypes.LeaveSadly:
                    SalesmanAnimator.PlayAnimation("WalkSad", true);
                    Move(new List<Transform>()
                    {
                        ViewManager.MapView.WaypointDict["NpcSpot"],
                        ViewManager.MapView.WaypointDict["NpcEntrance"]
                    });
                    break;
            }
        }

        // Update is called once per frame
        public void Update()
        {
            if (_targetWaypoint == null)
            {
                return;
            }

            Vector3 direction = _targetWaypoint.position - transform.position;
            // Step size scales with frame time: at 60 fps, 100 × 0.0167 / 2 ≈ 0.83 units per
            // frame.
            float distancePerFrame = _movementSpeed * Time.deltaTime / 2f;
            transform.Translate(direction.normalized * distancePerFrame, Space.Self);
            // Snapping once within one step keeps the NPC from overshooting and jittering around
            // the waypoint.
            if (Vector3.Distance(transform.position, _targetWaypoint.position) <= distancePerFrame)
            {
                transform.position = _targetWaypoint.position;
                GetNextWaypoint();
            }
        }

        void GetNextWaypoint()
        {
            // Arrival does not clear the target, so this branch is reached on every later frame
            // until ActionType is no longer Come, Leave or LeaveSadly.
            if (_wayPointIndex >= _path.Count - 1)
            {
                switch (UserSalesman.ActionType)
                {
                    case SalesmanActionTypes.Come:
                        UserService.UpdateSalesmanAction(SalesmanActionTypes.Active);
                        break;
                    case SalesmanActionTypes.Leave:
                    case SalesmanActionTypes.LeaveSadly:
                        UserService.UpdateSalesmanAction(SalesmanActionTypes.Cooldown);
                        break;
                }
                return;
            }

            _wayPointIndex++;
            _targetWaypoint = _path[_wayPointIndex];

            // Targeting NpcSpot during Come means the NPC has just reached NpcTriggerSpot, and the
            // player animation is played there.
            if (UserSalesman.ActionType == SalesmanActionTypes.Come && _targetWaypoint.name == "NpcSpot")
            {
                ViewManager.MapView.PlayPlayerAnimation("SalesmanEnter");
            }
            UpdateCharacterOrientation();
        }

        void UpdateCharacterOrientation()
        {
            if (_targetWaypoint != null)
            {
                // A target to the right flips with true and one to the left with false; equal x
                // leaves the facing unchanged.
                if (_targetWaypoint.transform.position.x > transform.position.x)
                {
                    SalesmanAnimator.FlipAnimation(true);
                }
                else if (_targetWaypoint.transform.position.x < transform.position.x)
                {
                    SalesmanAnimator.FlipAnimation(false);
                }
            }
        }

        public void OnDestroy()
        {
            ClearDisposables();
        }
    }
}
