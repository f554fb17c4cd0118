/*
 * Runs one tower-defence map: it loads the map art and obstacles, places the player, chest and
 * NPCs, spawns each wave's enemies and chooses every enemy's next waypoint. StartWave refreshes
 * obstacles, clears old enemies and starts two coroutines. One parses the wave's enemy sequence
 * into WaveNodeList and spawns it on a schedule; the other switches the player between idle, panic
 * and yawn animations. _remainEnemyCount is set from the parsed nodes, raised by summons and cheat
 * spawns, and lowered by DespawnEnemy; reaching zero starts a chain of overlays and panels that
 * ends in CheckCompleteWave or UserService.CompleteWave. Mouse clicks become raycasts that either
 * cast the selected player skill or open tower info, depending on edit and setup modes. Init must
 * run first, since it fills the cameras, UserData and WaypointDict that most methods read.
 */
using DG.Tweening;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Scene component that owns the map's waypoints, obstacles and spawned characters. It also
    /// keeps the per-wave enemy bookkeeping.
    /// </summary>
    public class MapView : BaseView
    {
        #region properties

        /// <summary>
        /// Cache behind the CharacterManager property; it stays null until first access.
        /// </summary>
        private CharacterManager _CharacterManager;

        /// <summary>
        /// Resolves the manager from Melsatra.SC on first use and returns the cached instance
        /// afterwards. Every spawn and despawn in this class goes through it.
        /// </summary>
        public CharacterManager CharacterManager
        {
            get
            {
                if (_CharacterManager == null)
                {
                    _CharacterManager = Melsatra.SC.Resolve<CharacterManager>();
                }
                return _CharacterManager;
            }
        }

        public SpriteRenderer Map;
        /// <summary>
        /// Holds every enemy added by SpawnEnemy, SummonEnemy or CheatSpawnEnemy until DespawnEnemy
        /// or ClearEnemyWave removes it. Enemy skill broadcasts and mass kills iterate over this
        /// list.
        /// </summary>
        public List<EnemyView> EnemyViewList = new List<EnemyView>();
        /// <summary>
        /// Rebuilt by ParseEnemySequence for each wave. Each node carries either a Delay or an
        /// EnemyCount with its EnemyWave, and SpawnWave plays the nodes in order.
        /// </summary>
        public List<WaveNode> WaveNodeList = new List<WaveNode>();
        public TowerRange TowerRange;
        public List<Transform> TowerSlotList;
        /// <summary>
        /// The GameObject names of these transforms become WaypointDict keys. The routing code
        /// looks up exact names such as "Waypoint_5", "Entrance_1", "HeroSpot" and "Exit", and
        /// ToDictionary throws if two names repeat.
        /// </summary>
        public List<Transform> WaypointList;
        public List<Transform> EntranceList;
        /// <summary>
        /// Each obstacle object's name must end in an underscore followed by an integer. InitMap
        /// parses that integer as the obstacle id.
        /// </summary>
        public List<ObstacleView> ObstacleViewList;
        public UserData UserData { get; set; }
        public UserWave UserWave { get; set; }
        public UserPlayerSkill RestoreObstacle { get; set; }
        public Camera MainCamera;
        public Camera MapCamera;
        public StandbyEnemyView StandbyEnemyView { get; set; }
        public StaticStandbyEnemyView StaticStandbyEnemyView { get; set; }
        public PlayerView PlayerView { get; set; }
        public TreasureChestView TreasureChestView { get; set; }
        public SalesmanView SalesmanView { get; set; }
        public BonusmanView BonusmanView { get; set; }
        /// <summary>
        /// Waypoint transforms keyed by object name; built in InitMap and read by spawning, routing
        /// and the panic check.
        /// </summary>
        public Dictionary<string, Transform> WaypointDict { get; set; }

        /// <summary>
        /// Number of enemies in the current wave not yet despawned through DespawnEnemy. The
        /// wave-completion chain fires only when it reaches zero.
        /// </summary>
        private int _remainEnemyCount;
        /// <summary>
        /// Assigned together with _remainEnemyCount and raised by summons and cheat spawns, but
        /// DespawnEnemy does not lower it.
        /// </summary>
        private int _totalEnemyCount;
        /// <summary>
        /// Time left before the idle player switches to the yawn loop. It drops by 0.1 on each
        /// 0.1-second real-time tick, and only at normal game speed.
        /// </summary>
        private float _yawnCountdown;
        /// <summary>
        /// True while an Enemy-tagged collider is near the exit. PlayPlayerAnimation reads it to
        /// choose whether Panic or Idle follows a one-shot animation.
        /// </summary>
        private bool _playerPanic;

        /// <summary>
        /// Recomputed by ParseEnemySequence: the number of attacking heroes in the wave that have a
        /// nonzero orb drop chance.
        /// </summary>
        public int HeroEnemyCount;
        public int SpecialEnemyCount;
        private UserPlayerSkill _currentUserPlayerSkill;
        /// <summary>
        /// Scale shared by the player, the static standby hero, the salesman and the bonusman.
        /// </summary>
        public float PlayerScale = 1.2f;

        #endregion

        /// <summary>
        /// Order matters: the cameras are found first because InitMap reads MainCamera.aspect.
        /// InitMap builds WaypointDict before the chest and NPCs read their spawn points from it.
        /// </summary>
        public void Init()
        {
            // Both cameras are looked up by exact scene object name.
            MainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
            MapCamera = GameObject.Find("MapCamera").GetComponent<Camera>();

            UserData = UserService.UserData;

            InitMap();
            SpawnTreasureChest();
            SpawnSalesman();
            SpawnBonusman();

            InitUpdateStandbyEnemyView();
            HideTowerRange();

            ResetYawnCountdown();

            UpdateMapImage();
        }

        /// <summary>
        /// Loads the sprite at "Textures/" plus the map's MapImage from Resources.
        /// UnloadUnusedAssets then frees assets that nothing references any more, such as the
        /// previous map's sprite once it has been replaced.
        /// </summary>
        public void UpdateMapImage()
        {
            var map = UserService.GetMap(UserData.CurrentMapId);
            Map.sprite = Resources.Load<Sprite>("Textures/" + map.MapImage);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Shows a standby hero that is already waiting at wave start, placed directly on HeroSpot
        /// with no walk-in. Entries with StandbyTransitionIn walk in during the wave and
        /// SpawnAttack heroes spawn as attackers, so both are skipped here, and only the first
        /// remaining entry of each list is used.
        /// </summary>
        public void InitUpdateStandbyEnemyView()
        {
            var heroWaves = UserService.GetEnemyWaveList("Hero", UserData.CurrentMapId, UserData.CurrentWave);
            if (heroWaves != null)
            {
                EnemyWave enemyWave = heroWaves.FirstOrDefault(x => x.HeroActionType != "StandbyTransitionIn" && x.HeroActionType != "SpawnAttack");
                if (enemyWave != null)
                {
                    SpawnStandbyEnemy(enemyWave, false);
                }
            }

            var staticHeroWaves = UserService.GetEnemyWaveList("StaticHero", UserData.CurrentMapId, UserData.CurrentWave);
            if (staticHeroWaves != null)
            {
                EnemyWave enemyWave = staticHeroWaves.FirstOrDefault(x => x.HeroActionType != "StandbyTransitionIn" && x.HeroActionType != "SpawnAttack");
                if (enemyWave != null)
                {
                    SpawnStaticStandbyEnemy(enemyWave, false);
                }
            }
        }

        /// <summary>
        /// A wider screen moves NpcEntrance to a fixed local position. For example, a 3:4 screen
        /// (aspect 0.75) passes the 0.7 test, while a 9:16 screen (about 0.56) keeps the scene
        /// position.
        /// </summary>
        public void InitMap()
        {
            WaypointDict = WaypointList.ToDictionary(x => x.gameObject.name);

            if (MainCamera.aspect > 0.7f)
            {
                WaypointDict["NpcEntrance"].transform.localPosition = new Vector3(7f, -8.5f, 0f);
            }
            foreach (var obstacleView in ObstacleViewList)
            {
                // An obstacle named "X_3" splits into "X" and "3", so it is bound to obstacle id
                // 3.
                obstacleView.Init(UserService.GetUserObstacle(int.Parse(obstacleView.gameObject.name.Split('_').Last())));
            }
        }

        /// <summary>
        /// ClearEnemyWave(false) keeps standby heroes but calls StopAllCoroutines. It must run
        /// before the two StartCoroutine calls, or it would stop the new wave's coroutines along
        /// with the old ones.
        /// </summary>
        public void StartWave()
        {
            foreach (var obstacleView in ObstacleViewList)
            {
                obstacleView.UpdateUserObstacle();
            }

            ClearEnemyWave(false);

            StartCoroutine(UpdatePlayerIdleAnimation());
            StartCoroutine(SpawnWave());
        }

        /// <summary>
        /// Needs PlayerView to exist, since LoopPlayerAnimation dereferences it. It also fixes the
        /// remaining-enemy count before any spawn, because SpawnEnemy does not touch the counters.
        /// </summary>
        public IEnumerator SpawnWave()
        {
            LoopPlayerAnimation("Idle");

            Debug.Log("spawn map " + UserData.CurrentMapId + " wave " + UserData.CurrentWave);
            UserWave = UserService.GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);

            ParseEnemySequence();

            // Counts only nodes that yield enemies to be defeated; nodes whose hero action is
            // StandbyTransitionIn or Standby only show a waiting hero. For example, nodes of 3
            // small enemies, a 2-second delay, a walk-in hero and 1 StandbyAttack hero give 3 + 1
            // = 4.
            _remainEnemyCount = WaveNodeList.Where(x => x.EnemyCount > 0 && x.EnemyWave.HeroActionType != "StandbyTransitionIn" && x.EnemyWave.HeroActionType != "Standby").Sum(x => x.EnemyCount);
            _totalEnemyCount = _remainEnemyCount;

            foreach (WaveNode waveNode in WaveNodeList)
            {
                // A node has either a delay or an enemy count. A delay node only pauses the loop,
                // in scaled time.
                if (waveNode.Delay > 0)
                {
                    yield return new WaitForSeconds(waveNode.Delay);
                }
                else if (waveNode.EnemyCount > 0)
                {
                    // A Hero with SpawnAttack fails this test and the StaticHero test. It
                    // therefore falls to the last branch and spawns at an entrance like an
                    // ordinary enemy.
                    if (waveNode.EnemyWave.EnemyType == "Hero" && waveNode.EnemyWave.HeroActionType != "SpawnAttack")
                    {
                        switch (waveNode.EnemyWave.HeroActionType)
                        {
                            case "StandbyTransitionIn":
                                // The walk-in is skipped if a standby hero is already on the map.
                                if (StandbyEnemyView == null)
                                {
                                    SpawnStandbyEnemy(waveNode.EnemyWave, true);
                                }
                                break;
                            // Swaps the waiting standby view for a real attacking hero at
                            // HeroSpot. ParseEnemySequence has clamped this node's count to 1, so
                            // exactly one spawns.
                            case "StandbyAttack":
                                if (StandbyEnemyView != null)
                                {
                                    DespawnStandbyEnemyView();
                                }
                                SoundManager.PlayMusic("background_music_hero");
                                SpawnEnemy(waveNode.EnemyWave, WaypointDict["HeroSpot"]);

                                ViewManager.TransitionOverlayView.ShowHeroAttackOverlay(waveNode.EnemyWave.EnemyId);
                                break;
                        }
                    }
                    else if (waveNode.EnemyWave.EnemyType == "StaticHero")
                    {
                        // StaticHero nodes only create the static standby view; any other action
                        // type spawns nothing.
                        switch (waveNode.EnemyWave.HeroActionType)
                        {
                            case "StandbyTransitionIn":
                                if (StaticStandbyEnemyView == null)
                                {
                                    SpawnStaticStandbyEnemy(waveNode.EnemyWave, true);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Spawns one enemy per iteration, with a one-second scaled wait after
                        // each.
                        for (int i = 0; i < waveNode.EnemyCount; i++)
                        {
                            Transform initialWaypoint;
                            // ElementBoss and MiddleLong enemies appear at SummonSpot. If the
                            // static standby hero is present, it plays the matching summon
                            // animation.
                            if (waveNode.EnemyWave.EnemyType == "ElementBoss" || waveNode.EnemyWave.EnemyType == "MiddleLong")
                            {
                                initialWaypoint = WaypointDict["SummonSpot"];
                                if (StaticStandbyEnemyView != null)
                                {
                                    if (waveNode.EnemyWave.EnemyType == "ElementBoss") StaticStandbyEnemyView.SummonElementus();
                                    else StaticStandbyEnemyView.SummonElementi();
                                }
                            }
                            else if (!UserService.IsTutorialFinished(Tutorial.Wave3LikeBubble))
                            {
                                // Until the Wave3LikeBubble tutorial is finished, every ordinary
                                // enemy uses Entrance_1.
                                initialWaypoint = WaypointDict["Entrance_1"];
                            }
                            else
                            {
                                // Random.value lies between 0 and 1, so each entrance is picked
                                // about half the time.
                                initialWaypoint = Random.value < 0.5f ? WaypointDict["Entrance_1"] : WaypointDict["Entrance_2"];
                            }

                            SpawnEnemy(waveNode.EnemyWave, initialWaypoint);

                            // WaitForSeconds uses scaled time, so game speed and pausing stretch
                            // or halt the spacing between spawns.
                            yield return new WaitForSeconds(1f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the waypoint after currentWaypoint for an enemy of this wave. goDown is state
        /// the caller keeps between calls: the method reads it and rewrites it for the next step.
        /// It returns null when a fixed-route enemy reaches a waypoint that has no rule.
        /// </summary>
        public Transform GetNextWaypoint(EnemyWave enemyWave, Transform currentWaypoint, ref bool goDown)
        {
            // These transitions apply to every enemy type. Entrances and spots feed into the top
            // rows, and any bottom-row waypoint from 13 to 16 leads to BottomMiddleSpot and then
            // Exit.
            switch (currentWaypoint.name)
            {
                case "HeroEntrance":
                    return WaypointDict["HeroSpot"];
                case "HeroSpot":
                    goDown = false;
                    return WaypointDict["Waypoint_3"];
                case "Entrance_1":
                case "SummonSpot":
                    goDown = false;
                    return WaypointDict["Waypoint_2"];
                case "Entrance_2":
                    goDown = false;
                    return WaypointDict["Waypoint_3"];
                case "Waypoint_13":
                    return WaypointDict["BottomMiddleSpot"];
                case "Waypoint_14":
                    return WaypointDict["BottomMiddleSpot"];
                case "Waypoint_15":
                    return WaypointDict["BottomMiddleSpot"];
                case "Waypoint_16":
                    return WaypointDict["BottomMiddleSpot"];
                case "BottomMiddleSpot":
                    return WaypointDict["Exit"];
            }

            // These types ignore the grid and follow one fixed zigzag: from 2 or 3 to 1, 5, 8, 12,
            // 9, then 13. A Hero counts among them only when its Attack is 0.
            if (enemyWave.EnemyType == "Special" ||
                enemyWave.EnemyType == "Ultra" ||
                (enemyWave.EnemyType == "Hero" && enemyWave.Attack == 0) ||
                enemyWave.EnemyType == "MiddleLong" ||
                enemyWave.EnemyType == "ElementBoss")
            {
                switch (currentWaypoint.name)
                {
                    case "Waypoint_2":
                        goDown = true;
                        return WaypointDict["Waypoint_1"];
                    case "Waypoint_3":
                        goDown = true;
                        return WaypointDict["Waypoint_1"];
                    case "Waypoint_1":
                        goDown = false;
                        return WaypointDict["Waypoint_5"];
                    case "Waypoint_5":
                        goDown = true;
                        return WaypointDict["Waypoint_8"];
                    case "Waypoint_8":
                        goDown = false;
                        return WaypointDict["Waypoint_12"];
                    case "Waypoint_12":
                        goDown = true;
                        return WaypointDict["Waypoint_9"];
                    case "Waypoint_9":
                        goDown = false;
                        return WaypointDict["Waypoint_13"];
                    // Only fixed-route enemies continue past Exit, through NpcSpot to NpcEntrance.
                    case "Exit":
                        return WaypointDict["NpcSpot"];
                    case "NpcSpot":
                        return WaypointDict["NpcEntrance"];
                }
            }
            else
            {
                // Grid waypoints 1 to 16 form rows of four, and the slot number is parsed from the
                // name; "Waypoint_6" gives 6.
                int slot = int.Parse(currentWaypoint.gameObject.name.Split('_').Last());

                // goDown true means the enemy has already moved within its row and now tries to
                // drop straight down by four slots. For example, at 6 it goes to 10 and goDown
                // becomes false.
                if (goDown)
                {
                    // Only Small enemies are held back when the obstacle on the current slot
                    // number is alive. They fall through and pick another waypoint of the row
                    // instead of descending.
                    if (!IsBlocked(slot) || enemyWave.EnemyType != "Small") // can go left or right
                    {
                        goDown = false;
                        if (slot == 9)
                        {
                            // Dropping down from slot 9 may start the Wave2ExclamationBubble
                            // tutorial.
                            UserService.CheckStartTutorial(Tutorial.Wave2ExclamationBubble);
                        }
                        return WaypointDict["Waypoint_" + (slot + 4)];
                    }
                }
                // A sideways step follows, and the enemy is marked to try descending on the next
                // call.
                goDown = true;
                // Gives the zero-based row that contains the slot. Slot 6 gives 6 / 4 = 1 and
                // covers 5 to 8; slot 8 gives 2, then the modulo test lowers it to 1, so it also
                // covers 5 to 8.
                int row = slot / 4;
                if (slot % 4 == 0) row -= 1;
                List<Transform> rowList = new List<Transform>(); // next row
                for (int i = 1 + row * 4; i <= (row + 1) * 4; i++)
                {
                    // Small and SmallExplode enemies never choose a slot whose obstacle is alive.
                    if (enemyWave.EnemyType == "Small" || enemyWave.EnemyType == "SmallExplode")
                    {
                        if (!IsBlocked(i))
                        {
                            rowList.Add(WaypointDict["Waypoint_" + i]);
                        }
                    }
                    else
                    {
                        // Other enemies skip the outer slots 1 and 4 only while slots 2 and 3 are
                        // both blocked. This affects only the top row, since i equals 1 or 4
                        // nowhere else.
                        if ((i == 1 || i == 4) && IsBlocked(2) && IsBlocked(3))
                        {
                            continue;
                        }
                        else
                        {
                            rowList.Add(WaypointDict["Waypoint_" + i]);
                        }
                    }
                }
                // Sorting by a fresh random key and taking the first gives a random pick from the
                // row. The enemy's current waypoint can be picked again.
                return rowList.OrderBy(x => Random.value).First();
            }
            return null;
        }

        /// <summary>
        /// An obstacle blocks its slot only while its health is above zero, so destroyed obstacles
        /// let enemies through.
        /// </summary>
        public bool IsBlocked(int slot)
        {
            return ObstacleViewList.Any(x => x.UserObstacle.Slot == slot && x.UserObstacle.Health > 0);
        }

        #region Character Spawn View

        /// <summary>
        /// Reuses an existing standby view instead of spawning a second one. With transition it
        /// starts at HeroEntrance; without it, it stands at HeroSpot.
        /// </summary>
        public void SpawnStandbyEnemy(EnemyWave enemyWave, bool transition)
        {
            if (StandbyEnemyView == null)
            {
                StandbyEnemyView = CharacterManager.SpawnStandbyEnemyView();
            }
            StandbyEnemyView.transform.position = transition ? WaypointDict["HeroEntrance"].position : WaypointDict["HeroSpot"].position;
            StandbyEnemyView.transform.localScale = Vector3.one;
            StandbyEnemyView.Init(enemyWave, transition ? WaypointDict["HeroEntrance"] : WaypointDict["HeroSpot"]);
        }

        /// <summary>
        /// Like SpawnStandbyEnemy, but scaled by PlayerScale. It also unlocks the enemy's user
        /// record before Init.
        /// </summary>
        public void SpawnStaticStandbyEnemy(EnemyWave enemyWave, bool transition)
        {
            if (StaticStandbyEnemyView == null)
            {
                StaticStandbyEnemyView = CharacterManager.SpawnStaticStandbyEnemyView();
            }
            StaticStandbyEnemyView.transform.position = transition ? WaypointDict["HeroEntrance"].position : WaypointDict["HeroSpot"].position;
            StaticStandbyEnemyView.transform.localScale = Vector3.one * PlayerScale;
            UserService.UnlockUserEnemy(UserService.GetUserEnemy(enemyWave.EnemyId));
            StaticStandbyEnemyView.Init(enemyWave, transition ? WaypointDict["HeroEntrance"] : WaypointDict["HeroSpot"]);
        }

        /// <summary>
        /// Clearing the field matters: SpawnWave and the spawn methods test it for null to decide
        /// whether a standby hero exists.
        /// </summary>
        public void DespawnStandbyEnemyView()
        {
            if (StandbyEnemyView != null)
            {
                CharacterManager.Despawn(StandbyEnemyView.gameObject, 0f);
                StandbyEnemyView = null;
            }
        }

        public void DespawnStaticStandbyEnemyView()
        {
            if (StaticStandbyEnemyView != null)
            {
                CharacterManager.Despawn(StaticStandbyEnemyView.gameObject, 0f);
                StaticStandbyEnemyView = null;
            }
        }

        /// <summary>
        /// Reuses the player view and places it at PlayerSpot. The player animation methods
        /// dereference PlayerView, so this must run before a wave starts.
        /// </summary>
        public void SpawnPlayer()
        {
            if (PlayerView == null)
            {
                PlayerView = CharacterManager.SpawnPlayerView();
            }
            PlayerView.transform.position = WaypointDict["PlayerSpot"].position;
            PlayerView.transform.localScale = Vector3.one * PlayerScale;
            PlayerView.Init();
        }

        /// <summary>
        /// Plays a one-shot animation, then queues a looping Panic or Idle depending on the current
        /// panic state. SkillCast also plays its cast sound.
        /// </summary>
        public void PlayPlayerAnimation(string animationType)
        {
            switch (animationType)
            {
                case "SkillCast":
                    SoundManager.PlaySkillCast();
                    break;
            }
            PlayerView.PlayerAnimator.PlayAnimation(animationType);
            if (_playerPanic)
            {
                PlayerView.PlayerAnimator.AppendAnimation("Panic", true);
            }
            else
            {
                PlayerView.PlayerAnimator.AppendAnimation("Idle", true);
            }
        }

        public void LoopPlayerAnimation(string animationType)
        {
            PlayerView.PlayerAnimator.PlayAnimation(animationType, true);
        }

        public void StopPlayerAnimation()
        {
            PlayerView.PlayerAnimator.StopAnimation();
        }

        /// <summary>
        /// The idle updater, CastRay and CheckCompleteWave compare this name with "Idle", "Yawn"
        /// and "SkillCast".
        /// </summary>
        public string GetPlayerAnimationName()
        {
            return PlayerView.PlayerAnimator.CurrentAnimation;
        }

        /// <summary>
        /// 30 units at 0.1 per tick is 300 ticks, about 30 real seconds at normal speed.
        /// </summary>
        public void ResetYawnCountdown()
        {
            _yawnCountdown = 30f;
        }

        /// <summary>
        /// Polls every 0.1 real seconds in an endless loop. Only StopAllCoroutines in
        /// ClearEnemyWave ends it.
        /// </summary>
        public IEnumerator UpdatePlayerIdleAnimation()
        {
            while (true)
            {
                // During the early tutorial it checks only once per second and changes no
                // animation.
                if (!UserService.IsTutorialFinished(Tutorial.Wave3LikeBubble))
                {
                    yield return new WaitForSecondsRealtime(1f);
                    continue;
                }
                if (UserData != null && UserData.ActionType == GameActionType.WaveActive)
                {
                    bool isHostileNearBy = false;
                    // The box is centred on Exit with half extents (3, 2.5, 0) × 66.5 = (199.5,
                    // 166.25, 0). Any collider tagged Enemy inside it counts as a nearby hostile.
                    Collider[] hitColliders = Physics.OverlapBox(WaypointDict["Exit"].transform.position, new Vector3(3f, 2.5f) * 66.5f);
                    foreach (Collider col in hitColliders)
                    {
                        if (col.tag == "Enemy")
                        {
                            isHostileNearBy = true;
                            break;
                        }
                    }

                    // The animation changes only when the panic state flips, so the loop is not
                    // restarted on every tick.
                    if (!_playerPanic && isHostileNearBy)
                    {
                        _playerPanic = true;
                        LoopPlayerAnimation("Panic");
                    }
                    else if (_playerPanic && !isHostileNearBy)
                    {
                        _playerPanic = false;
                        LoopPlayerAnimation("Idle");
                    }

                    if (!_playerPanic)
                    {
                        // The countdown pauses whenever timeScale is not exactly 1, for example
                        // while paused or sped up.
                        if (_yawnCountdown > 0 && Time.timeScale == 1)
                        {
                            _yawnCountdown -= 0.1f;
                        }
                        // Yawn starts only from Idle. Once the yawn loop is playing the name is no
                        // longer "Idle", so it is not restarted, and it stays until
                        // ResetYawnCountdown and a new Idle.
                        if (_yawnCountdown <= 0 && GetPlayerAnimationName() == "Idle")
                        {
                            LoopPlayerAnimation("Yawn");
                        }
                    }
                }

                yield return new WaitForSecondsRealtime(0.1f);
            }
        }

        public void SpawnTreasureChest()
        {
            if (TreasureChestView == null)
            {
                TreasureChestView = CharacterManager.SpawnTreasureChestView();
            }
            TreasureChestView.transform.position = WaypointDict["TreasureChest"].position;
            TreasureChestView.transform.localScale = Vector3.one;
            TreasureChestView.Init();
        }

        /// <summary>
        /// Matches the chest's skeleton time scale to the game speed. TransitionIn then queues
        /// Idle; TransitionOut plays the lose sound and queues "None".
        /// </summary>
        public void PlayTreasureChestAnimation(string animationType)
        {
            TreasureChestView.TreasureChestAnimator.PlayAnimation(animationType);
            TreasureChestView.TreasureChestAnimator.SkeletonAnimation.timeScale = ViewManager.GameSpeed;
            switch (animationType)
            {
                case "TransitionIn":
                    TreasureChestView.TreasureChestAnimator.AppendAnimation("Idle");
                    break;
                case "TransitionOut":
                    SoundManager.Play("sfx_lose_treasure_box");
                    TreasureChestView.TreasureChestAnimator.AppendAnimation("None");
                    break;
            }
        }

        /// <summary>
        /// The salesman and bonusman both start at NpcEntrance, which InitMap may have moved for
        /// wide screens.
        /// </summary>
        public void SpawnSalesman()
        {
            if (SalesmanView == null)
            {
                SalesmanView = CharacterManager.SpawnSalesmanView();
            }
            SalesmanView.transform.position = WaypointDict["NpcEntrance"].position;
            SalesmanView.transform.localScale = Vector3.one * PlayerScale;
            SalesmanView.Init();
        }

        public void SpawnBonusman()
        {
            if (BonusmanView == null)
            {
                BonusmanView = CharacterManager.SpawnBonusmanView();
            }
            BonusmanView.transform.position = WaypointDict["NpcEntrance"].position;
            BonusmanView.transform.localScale = Vector3.one * PlayerScale;
            BonusmanView.Init();
        }

        #endregion

        #region Enemy Spawn View

        /// <summary>
        /// Parses the wave's EnemySequence, a comma-separated list of dash-separated entries.
        /// "2.5-t" means wait 2.5 seconds; "3-101" means three enemies of enemy id 101, with the
        /// count taken from the first token and the id from the last.
        /// </summary>
        public void ParseEnemySequence()
        {
            WaveConfig waveConfig = UserService.GetWaveConfig(UserData.CurrentWave, UserData.CurrentMapId);
            // Clears the list and both counters, so repeated calls never add to the previous
            // wave's values.
            WaveNodeList.Clear();

            HeroEnemyCount = 0;
            SpecialEnemyCount = 0;

            string[] enemySequence = waveConfig.EnemySequence.Split(',');

            foreach (string enemySequenceLine in enemySequence)
            {
                WaveNode waveNode;
                waveNode = new WaveNode();

                string[] enemySequenceLineWords = enemySequenceLine.Split('-');

                if (enemySequenceLineWords.Last() == "t")
                {
                    waveNode.Delay = float.Parse(enemySequenceLineWords.First());
                }
                else
                {
                    waveNode.EnemyCount = int.Parse(enemySequenceLineWords.First());
                    if (waveNode.EnemyCount > 0)
                    {
                        Enemy enemy = UserService.GetEnemy(int.Parse(enemySequenceLineWords.Last()));
                        waveNode.EnemyWave = UserService.GetEnemyWave(enemy.EnemyType, UserData.CurrentMapId, UserData.CurrentWave, enemy.EnemyId);
                        // An enemy with no wave row for this map and wave has nothing to spawn;
                        // its entry is dropped.
                        if (waveNode.EnemyWave == null)
                        {
                            continue;
                        }

                        // A StandbyAttack hero replaces the single standby view, so any larger
                        // count is cut to 1 with a warning.
                        if (waveNode.EnemyWave != null && waveNode.EnemyWave.EnemyType == "Hero" && waveNode.EnemyWave.HeroActionType == "StandbyAttack" && waveNode.EnemyCount > 1)
                        {
                            waveNode.EnemyCount = 1;
                            Debug.LogWarning("wave " + waveNode.EnemyWave.Wave + " enemy " + waveNode.EnemyWave.EnemyId + ", wrong count for standby enemy");
                        }

                        // Only attacking heroes that can drop orbs add to HeroEnemyCount, the
                        // limit that CanEarnHeroEnemy checks.
                        if (waveNode.EnemyWave.EnemyType == "Hero")
                        {
                            if (waveNode.EnemyWave.HeroActionType == "StandbyAttack" || waveNode.EnemyWave.HeroActionType == "SpawnAttack")
                            {
                                if (waveNode.EnemyWave.OrbDropChance > 0)
                                {
                                    HeroEnemyCount += waveNode.EnemyCount;
                                }
                            }
                        }
                        if (waveNode.EnemyWave.EnemyType == "Special")
                        {
                            SpecialEnemyCount += waveNode.EnemyCount;
                        }
                    }
                }
                // Nodes with no positive delay and no positive count, such as "0-101", are not
                // kept.
                if (waveNode.Delay > 0 || waveNode.EnemyCount > 0)
                {
                    WaveNodeList.Add(waveNode);
                }
            }

            // The event enemy is added only when an event is on, no longer waiting to start, and
            // the Wave3LikeBubble tutorial is finished. The event service must also allow a spawn,
            // unless the cheat flag forces it.
            if (ServerEventService.EventOn && !ServerEventService.IsEventWaitingStart() && UserService.IsTutorialFinished(Tutorial.Wave3LikeBubble))
            {
                if (ServerEventService.CanSpawnEnemy() || UserService.CheatForceKnomes)
                {
                    Enemy knomesEnemy = UserService.GetEnemy(ServerEventService.EnemyId);
                    if (knomesEnemy != null)
                    {
                        WaveNode waveNode;
                        waveNode = new WaveNode();
                        waveNode.EnemyCount = 1;
                        waveNode.EnemyWave = UserService.GetEnemyWave(knomesEnemy.EnemyType, UserData.CurrentMapId, UserData.CurrentWave, knomesEnemy.EnemyId);
                        // Inserting at index 1 places the event enemy right after the wave's first
                        // node.
                        WaveNodeList.Insert(1, waveNode);
                    }
                }
            }

            if (HeroEnemyCount > 0 || SpecialEnemyCount > 0)
            {
                Debug.Log("hero enemy count: " + HeroEnemyCount + ", special enemy count: " + SpecialEnemyCount);
            }
        }

        /// <summary>
        /// UserWave is fetched in SpawnWave, so this and CanEarnSpecialEnemy are only meaningful
        /// once a wave has started.
        /// </summary>
        public bool CanEarnHeroEnemy()
        {
            return UserWave.HeroEnemyCollectCount < HeroEnemyCount;
        }

        public bool CanEarnSpecialEnemy()
        {
            return UserWave.SpecialEnemyCollectCount < SpecialEnemyCount;
        }

        /// <summary>
        /// Summoning is refused once the count is zero, so a summon cannot reopen a wave that is
        /// already completing.
        /// </summary>
        public bool CanSummonEnemy()
        {
            return _remainEnemyCount > 0;
        }

        /// <summary>
        /// Spawns an extra enemy at an arbitrary position. nextWayPoint and goDown let it continue
        /// a route already under way. Both counters go up, so the summoned enemy must also leave
        /// through DespawnEnemy before the wave can finish; it returns null when no enemies remain.
        /// </summary>
        public EnemyView SummonEnemy(EnemyWave enemyWave, Vector3 summonPosition, Transform initialWaypoint, Transform nextWayPoint = null, bool goDown = false)
        {
            if (!CanSummonEnemy()) return null;

            EnemyView newEnemyView = CharacterManager.SpawnEnemyView();

            newEnemyView.transform.position = summonPosition;
            newEnemyView.transform.localScale = Vector3.one;
            newEnemyView.Init(enemyWave, initialWaypoint, nextWayPoint, goDown);
            EnemyViewList.Add(newEnemyView);
            UserService.UnlockUserEnemy(UserService.GetUserEnemy(enemyWave.EnemyId));

            _totalEnemyCount++;
            _remainEnemyCount++;
            return newEnemyView;
        }

        /// <summary>
        /// Does not change the counters, since SpawnWave already counted this enemy in advance.
        /// ElementBoss uses its own view type; every other type uses the common enemy view.
        /// </summary>
        public void SpawnEnemy(EnemyWave enemyWave, Transform initialWaypoint)
        {
            EnemyView newEnemyView = null;
            if (enemyWave.EnemyType == "ElementBoss")
            {
                newEnemyView = CharacterManager.SpawnElementBossEnemyView();
            }
            else
            {
                newEnemyView = CharacterManager.SpawnEnemyView();
            }
            newEnemyView.transform.position = initialWaypoint.position;
            newEnemyView.transform.localScale = Vector3.one;
            newEnemyView.Init(enemyWave, initialWaypoint);
            EnemyViewList.Add(newEnemyView);
            UserService.UnlockUserEnemy(UserService.GetUserEnemy(enemyWave.EnemyId));
        }

        /// <summary>
        /// Each counted enemy must pass through here once. The completion branch runs only on the
        /// exact step to zero, and an enemy removed some other way would keep the wave open.
        /// </summary>
        public void DespawnEnemy(EnemyView enemyView)
        {
            _remainEnemyCount -= 1;

            EnemyViewList.Remove(enemyView);
            CharacterManager.Despawn(enemyView.gameObject, 0);

            if (_remainEnemyCount == 0)
            {
                var map = UserService.GetMap(UserData.CurrentMapId);
                if (map != null && map.MapType == MapType.Element)
                {
                    // On element maps, before wave 3 and while the static standby hero is present,
                    // it casts a spell and then goes on to the skill unlock. Otherwise the wave
                    // completes directly, without CheckCompleteWave.
                    if (StaticStandbyEnemyView != null && UserService.UserData.CurrentWave < 3)
                    {
                        StaticStandbyEnemyView.CastSpell(delegate
                        {
                            CheckUnlockActivePlayerSkill();
                        });
                    }
                    else
                    {
                        _playerPanic = false;
                        ViewManager.TowerListView.TowerClearTargetAndDebuff();
                        UserService.CompleteWave();
                    }
                }
                else
                {
                    // On other maps, a positive orb reward first shows the completion overlay.
                    // Every branch inside it ends in CheckUnlockActivePlayerSkill.
                    long orbEarned = UserService.GetClearWaveEarnOrb();
                    if (orbEarned > 0)
                    {
                        ViewManager.TransitionOverlayView.ShowCompleteWaveOverlay(delegate
                        {
                            // Wave 10 of map 1 asks for a rating; any answer other than five stars
                            // shows the thank-you panel before continuing.
                            if (UserData.CurrentWave == 10 && UserData.CurrentMapId == 1)
                            {
                                ViewManager.RateUsPanelView.Show();
                                ViewManager.RateUsPanelView.Init(delegate (bool click5Star)
                                {
                                    if (click5Star)
                                    {
                                        CheckUnlockActivePlayerSkill();
                                    }
                                    else
                                    {
                                        ViewManager.ThankForRatingPanelView.Show();
                                        ViewManager.ThankForRatingPanelView.Init(delegate (bool email)
                                        {
                                            CheckUnlockActivePlayerSkill();
                                        });
                                    }
                                });
                            }
                            else if (UserData.CurrentWave == 13 && UserService.CanShareFBPost())
                            {
                                ViewManager.FBSharePanelView.Show();
                                ViewManager.FBSharePanelView.Init(delegate
                                {
                                    CheckUnlockActivePlayerSkill();
                                });
                            }
                            else if (UserData.CurrentWave == 4 && UserData.CurrentMapId == 1 && !FacebookService.IsLoggedIn)
                            {
                                ViewManager.ShowFBLogin(false, delegate
                                {
                                    CheckUnlockActivePlayerSkill();
                                });
                            }
                            else
                            {
                                CheckUnlockActivePlayerSkill();
                            }
                        });
                    }
                    else
                    {
                        CheckUnlockActivePlayerSkill();
                    }
                }
            }
        }

        /// <summary>
        /// If the next wave unlocks a player skill, the overlay highlights the matching skill
        /// button. CheckCompleteWave runs as its callback; otherwise it runs immediately.
        /// </summary>
        public void CheckUnlockActivePlayerSkill()
        {
            UserPlayerSkill userPlayerSkill = UserService.GetNextWaveUnlockPlayerSkill();
            if (userPlayerSkill != null)
            {
                ViewManager.TransitionOverlayView.ShowUnlockSkillButtonOverlay(ViewManager.MainMenuView.SkillButtonList.First(x => x.UserPlayerSkill == userPlayerSkill), CheckCompleteWave);
            }
            else
            {
                CheckCompleteWave();
            }
        }

        /// <summary>
        /// Because this runs as a callback after overlays and panels, it checks the count again
        /// before finishing the wave.
        /// </summary>
        public void CheckCompleteWave()
        {
            if (_remainEnemyCount == 0)
            {
                Debug.Log("map " + UserData.CurrentMapId + " wave " + UserData.CurrentWave + " clear!");
                _playerPanic = false;
                ViewManager.TowerListView.TowerClearTargetAndDebuff();
                var map = UserService.GetMap(UserData.CurrentMapId);
                if (map != null && map.MapType == MapType.Element)
                {
                    // Element maps finish at once and return the player to the idle loop.
                    LoopPlayerAnimation("Idle");
                    UserService.CompleteWave();
                }
                else
                {
                    // If the player is already yawning, the wave completes at once. Otherwise a
                    // Smirk plays, followed by Idle since panic was just cleared, plus a bubble,
                    // and CompleteWave is not called on this branch.
                    if (GetPlayerAnimationName() == "Yawn")
                    {
                        UserService.CompleteWave();
                    }
                    else
                    {
                        PlayPlayerAnimation("Smirk");
                        PlayerView.ShowSmirkBubble();
                    }
                }
            }
        }

        /// <summary>
        /// Records the loss first, then plays the lose sequence.
        /// </summary>
        public void LoseGame()
        {
            UserService.LoseWave();
            StartCoroutine(LoseGameAnimation());
        }

        /// <summary>
        /// Waits 0.5 real seconds, hides the chest, then waits 6 / GameSpeed real seconds; at speed
        /// 2 that is 3 seconds. It then resets the animations, clears everything including standby
        /// heroes and shows the lose panel.
        /// </summary>
        public IEnumerator LoseGameAnimation()
        {
            _playerPanic = false;
            StopPlayerAnimation();
            LoopPlayerAnimation("LoseWave");
            yield return new WaitForSecondsRealtime(0.5f);

            PlayTreasureChestAnimation("TransitionOut");
            yield return new WaitForSecondsRealtime(6f/ViewManager.GameSpeed);

            LoopPlayerAnimation("Idle");
            PlayTreasureChestAnimation("Idle");

            // ClearEnemyWave calls StopAllCoroutines, which also stops this coroutine, but the
            // line after it still runs because a coroutine only stops at its next yield.
            ClearEnemyWave();
            ViewManager.ShowLoseWavePanel();
        }

        /// <summary>
        /// Pauses while enemies are despawned, and stops every coroutine on this component,
        /// including SpawnWave and the idle updater, so nothing spawns mid-clear. The enemy
        /// counters are left as they are; SpawnWave assigns them again.
        /// </summary>
        public void ClearEnemyWave(bool despawnStandbyEnemy = true)
        {
            if (despawnStandbyEnemy)
            {
                DespawnStandbyEnemyView();
                DespawnStaticStandbyEnemyView();
            }

            ViewManager.PauseGame();
            StopAllCoroutines();
            foreach (var enemyView in EnemyViewList)
            {
                CharacterManager.Despawn(enemyView.gameObject, 0);
            }
            EnemyViewList.Clear();

            ViewManager.TowerListView.TowerClearTargetAndDebuff();

            ViewManager.CheckResumeGame();
        }

        /// <summary>
        /// Buff skills go to every enemy in the list, including the caster, and SlowAllTower goes
        /// to all towers. HealEnemy heals every enemy, and unknown skill types do nothing.
        /// </summary>
        public void CastEnemySkill(EnemySkill enemySkill)
        {
            switch (enemySkill.EnemySkillType)
            {
                case "DefenceBuff":
                case "SpeedBuff":
                case "DefenceSpeedBuff":
                case "Charge":
                case "ChargeAndAttackBuff":
                case "ProtectBuff":
                    foreach (var enemyView in EnemyViewList)
                    {
                        enemyView.AddToEnemySkillBuffList(enemySkill.EnemySkillType, enemySkill.Amount, enemySkill.Duration);
                    }
                    break;
                case "SlowAllTower":
                    ViewManager.TowerListView.TakeEnemySkillAllTower(enemySkill);
                    break;
                case "HealEnemy":
                    foreach (var enemyView in EnemyViewList)
                    {
                        enemyView.TakeHealing(enemySkill);
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Hides the Map layer from the map camera in edit and tower-setup modes and shows it
        /// otherwise. For layer 8 the bit is 1 &lt;&lt; 8 = 256: AND with its complement clears it,
        /// OR sets it.
        /// </summary>
        public void UpdateMapCamera()
        {
            if (ViewManager.IsEditMode || ViewManager.IsTowerSetupMode)
            {
                MapCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Map"));
            }
            else
            {
                MapCamera.cullingMask |= (1 << LayerMask.NameToLayer("Map"));
            }
        }
        #region PlayerSkills

        /// <summary>
        /// Screen position of the click that began a skill cast; CastPlayerSkill converts it to a
        /// world point later.
        /// </summary>
        Vector3 _skillMousePosition = Vector3.zero;

        /// <summary>
        /// Checks for a left-button press on each frame and turns it into a map raycast.
        /// </summary>
        public void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                CastRay();
            }
        }

        /// <summary>
        /// Only begins a cast: it stores the skill, resets the yawn timer and plays SkillCast. The
        /// effect happens later in CastPlayerSkill.
        /// </summary>
        public void PreCastUserPlayerSkill(UserPlayerSkill userPlayerSkill)
        {
            _currentUserPlayerSkill = userPlayerSkill;
            ResetYawnCountdown();
            PlayPlayerAnimation("SkillCast");
        }

        /// <summary>
        /// Does nothing without a pending skill. For area skills it turns the stored click into a
        /// world point on z = 0 and spawns the effect prefab named "PlayerSkill" plus the selected
        /// skill's id. The skill is activated only if TriggerEffect returns true.
        /// </summary>
        public void CastPlayerSkill()
        {
            if (_currentUserPlayerSkill == null) return;
            switch (_currentUserPlayerSkill.PlayerSkillId)
            {
                case PlayerSkillId.AOEDamage:
                case PlayerSkillId.AOEFreeze:
                case PlayerSkillId.AOESlow:
                case PlayerSkillId.AOEDefenceBreak:
                case PlayerSkillId.AOEIgnoreDefence:
                    Vector3 worldPoint = MainCamera.ScreenToWorldPoint(_skillMousePosition);
                    worldPoint = new Vector3(worldPoint.x, worldPoint.y, 0f);
                    if (_currentUserPlayerSkill.PlayerSkillId == PlayerSkillId.AOEDamage) SoundManager.PlayShootFireball();
                    PlayerSkillEffect playerSkillEffect = EffectManager.SpawnPlayerSkill("PlayerSkill" + UserData.SelectedPlayerSkill.PlayerSkillId, worldPoint);
                    if (playerSkillEffect.TriggerEffect(this, _currentUserPlayerSkill, worldPoint))
                    {
                        UserService.ActivatePlayerSkill(_currentUserPlayerSkill);
                    }
                    break;
            }
        }

        /// <summary>
        /// Resetting localPosition first makes each shake start from the map's rest position, even
        /// if an earlier shake was interrupted. SetUpdate(true) lets the tween run regardless of
        /// Time.timeScale.
        /// </summary>
        public void ShowMapShakeEffect(UserPlayerSkill userPlayerSkill)
        {
            switch (userPlayerSkill.PlayerSkillId)
            {
                case PlayerSkillId.AOEDamage: // fireball
                    transform.localPosition = Vector3.zero;
                    transform.DOShakePosition(0.4f, new Vector3(5, 5, 0), 10, 90, false, true).SetUpdate(true);
                    SoundManager.Play("sfx_fireball_impact");
                    // Before the Wave3LikeBubble tutorial is finished, a fireball kills every
                    // living enemy on the map.
                    if (!UserService.IsTutorialFinished(Tutorial.Wave3LikeBubble))
                    {
                        foreach (EnemyView enemyView in EnemyViewList)
                        {
                            if (!enemyView.IsDead())
                            {
                                enemyView.Die();
                            }
                        }
                    }
                    break;
                case PlayerSkillId.AOEIgnoreDefence: // earthquake
                    transform.localPosition = Vector3.zero;
                    transform.DOShakePosition(0.8f, new Vector3(15, 15, 0), 20, 90, false, true).SetDelay(0.2f).SetUpdate(true);
                    SoundManager.Play("sfx_fireball_impact");
                    break;
                case PlayerSkillId.AOEFreeze: // freezing
                    break;
            }
        }

        /// <summary>
        /// Only tower id 28 shakes the map; other tower skills leave it still.
        /// </summary>
        public void ShowMapShakeEffect(TowerSkill towerSkill)
        {
            switch (towerSkill.TowerId)
            {
                case 28:
                    transform.localPosition = Vector3.zero;
                    transform.DOShakePosition(0.4f, new Vector3(12, 8, 0), 10, 90, false, true).SetUpdate(true);
                    break;
            }
        }

        /// <summary>
        /// Sends the current mouse position to all EventSystem raycasters. Any hit at all counts as
        /// the pointer being over UI.
        /// </summary>
        private bool IsPointerOverUIObject()
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        /// <summary>
        /// Casts a ray of up to 100 units from the clicked point. In play mode the click casts the
        /// selected skill or opens a tower; in edit or setup mode it closes the info panel or
        /// selects a tower.
        /// </summary>
        public void CastRay()
        {
            if (IsPointerOverUIObject()) // ignore other click events behind ui buttons/panels!
            {
                return;
            }

            Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                if (!ViewManager.IsEditMode && !ViewManager.IsTowerSetupMode)
                {
                    // A skill is cast only during an active wave, when no cast animation is
                    // playing and the skill's ActionType is "Idle".
                    if (UserData.SelectedPlayerSkill != null)
                    {
                        if (UserService.UserData.ActionType != GameActionType.WaveActive) return;
                        if (GetPlayerAnimationName() == "SkillCast") return;
                        if (UserData.SelectedPlayerSkill.ActionType != "Idle") return;
                        // Fireball, freeze and earthquake must land on a Path or Enemy collider;
                        // anywhere else shows the cannot-cast effect. AOESlow and AOEDefenceBreak
                        // have no such check.
                        if (UserData.SelectedPlayerSkill.PlayerSkillId == PlayerSkillId.AOEDamage || UserData.SelectedPlayerSkill.PlayerSkillId == PlayerSkillId.AOEFreeze || UserData.SelectedPlayerSkill.PlayerSkillId == PlayerSkillId.AOEIgnoreDefence)
                        {
                            if (hit.collider.gameObject.tag != "Path" && hit.collider.gameObject.tag != "Enemy")
                            {
                                Vector3 worldPoint = MainCamera.ScreenToWorldPoint(Input.mousePosition);
                                worldPoint = new Vector3(worldPoint.x, worldPoint.y, 0f);
                                EffectManager.SpawnCannotCastSkillEffect(worldPoint);
                                return;
                            }
                        }
                        _skillMousePosition = Input.mousePosition;
                        PreCastUserPlayerSkill(UserData.SelectedPlayerSkill);
                        // In the Wave2SkillCast tutorial, casting finishes that step and resumes
                        // the game.
                        if (UserService.IsTutorialStarted("Wave2SkillCast"))
                        {
                            UserService.CheckFinishTutorial("Wave2SkillCast");
                            ViewManager.CheckResumeGame();
                            return;
                        }
                    }
                    else if (hit.collider.gameObject.tag == "Tower")
                    {
                        // In play mode, towers cannot be opened until the Wave3LikeBubble tutorial
                        // is finished. A slot without a tower opens only if a tower can still be
                        // assigned.
                        if (!UserService.IsTutorialFinished(Tutorial.Wave3LikeBubble)) return;
                        TowerView towerView = hit.collider.gameObject.GetComponent<TowerView>();
                        if (towerView.UserTower != null)
                        {
                            ViewManager.MainMenuView.OnOpenEditButtonClick();
                            towerView.CheckOpenTowerInfo();
                        }
                        else if (UserService.CanAssignUserTower())
                        {
                            ViewManager.MainMenuView.OnOpenEditButtonClick();
                            towerView.CheckOpenTowerInfo();
                        }
                    }
                }
                else
                {
                    // In edit or setup mode, clicking open map, path or an obstacle closes the
                    // tower info panel.
                    if (hit.collider.gameObject.tag == "Map" || hit.collider.gameObject.tag == "Path" || hit.collider.gameObject.tag == "Obstacle")
                    {
                        ViewManager.CloseTowerInfoPanel();
                    }
                    else if (hit.collider.gameObject.tag == "Tower")
                    {
                        TowerView towerView = hit.collider.gameObject.GetComponent<TowerView>();
                        // tutorial
                        if (UserService.IsTutorialStarted(Tutorial.Wave1SelectTowerSlot))
                        {
                            // The tower-slot tutorials accept only slot 5 in wave 1 and slot 2 in
                            // wave 3; other slots ignore the click.
                            if (towerView.UserTowerSlot.Slot != 5) return;
                        }
                        if (UserService.IsTutorialStarted(Tutorial.Wave3SelectTowerSlot))
                        {
                            if (towerView.UserTowerSlot.Slot != 2) return;
                        }
                        SoundManager.PlayButtonGeneral();
                        towerView.CheckOpenTowerInfo();
                    }
                }
            }
        }

        #endregion

        #region utils
        /// <summary>
        /// Forwards only the position and radius to TowerRange.
        /// </summary>
        public void DisplayTowerRange(Vector3 position, float radius, float skillRadius)
        {
            TowerRange.DisplayTowerRange(position, radius);
        }

        public void HideTowerRange()
        {
            TowerRange.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns a random destroyed obstacle, or null when none is destroyed.
        /// </summary>
        public ObstacleView GetRestoreObstacleView()
        {
            return ObstacleViewList.Where(x => x.IsDead()).OrderBy(x => Random.value).FirstOrDefault();
        }

        public void RestoreAllObstacleView(bool animate = false)
        {
            foreach (ObstacleView obstacleView in ObstacleViewList)
            {
                obstacleView.TriggerRestoreObstacle(animate);
            }
        }

        public void SetObstacleAlpha(float alpha)
        {
            foreach (ObstacleView obstacleView in ObstacleViewList)
            {
                obstacleView.SetAlpha(alpha);
            }
        }

        /// <summary>
        /// True as soon as any obstacle reports damage taken.
        /// </summary>
        public bool IsObstacleDamaged()
        {
            foreach (ObstacleView obstacleView in ObstacleViewList)
            {
                if (obstacleView.IsTakenDamage()) return true;
            }
            return false;
        }
        #endregion

        #region Element Boss

        /// <summary>
        /// Hides the menu, kills every other living enemy, then chains the choose-skill panel for
        /// the boss's element into the skill-damage panel. When that ends, the boss dies if it can
        /// and the HUD returns after a white overlay; otherwise the game is lost.
        /// </summary>
        public void ElementBossMeetEnd(ElementBossEnemyView elementBossView)
        {
            ViewManager.MainMenuView.ToggleMenuContainer("None");
            foreach (EnemyView enemyView in EnemyViewList)
            {
                if (!enemyView.IsDead() && enemyView != elementBossView)
                {
                    enemyView.Die();
                }
            }
            ViewManager.ChooseSkillPanelView.Show();
            ViewManager.ChooseSkillPanelView.Init(elementBossView.Element, delegate (int[] skillIds)
            {
                ViewManager.SkillDamagePanelView.Show();
                ViewManager.SkillDamagePanelView.Init(this, elementBossView, skillIds, delegate
                {
                    if (elementBossView.CanDie)
                    {
                        elementBossView.Die();
                        // The overlay fires 0.7 seconds before the Die animation ends, scaled to
                        // game speed. A 2-second animation gives 1.3 seconds, or 0.65 at timeScale
                        // 2; at timeScale 0 the delay stays unscaled.
                        float delay = elementBossView.GetAnimationDuration("Die") - 0.7f;
                        if (Time.timeScale > 0) delay /= Time.timeScale;
                        ViewManager.TransitionOverlayView.ShowWhiteOverlay(delay, delegate
                        {
                            ViewManager.MainMenuView.ToggleMenuContainer("HUD");
                            ViewManager.ToggleClose();
                        });
                    }
                    else
                    {
                        ViewManager.MainMenuView.ToggleMenuContainer("HUD");
                        ViewManager.ToggleClose();
                        LoseGame();
                    }
                });
            });
        }
        #endregion

        #region dev
        /// <summary>
        /// Debug spawn, allowed only during an active wave. It prefers an enemy wave row at or
        /// after the current wave, falls back to any row for that enemy, and spawns at Entrance_2
        /// with both counters raised.
        /// </summary>
        public void CheatSpawnEnemy(int enemyId)
        {
            if (UserService.UserData.ActionType != GameActionType.WaveActive)
            {
                Debug.LogWarning("use after wave is started");
                return;
            }
            Enemy enemy = UserService.GetEnemy(enemyId);
            if (enemy != null)
            {
                EnemyWave enemyWave = null;
                var enemyWaveList = UserService.GetEnemyWaveList(enemy.EnemyType);
                if (enemyWaveList != null)
                {
                    // find closest wave with enemy id
                    enemyWave = enemyWaveList.FirstOrDefault(x => x.Wave >= UserService.UserData.CurrentWave && x.EnemyId == enemy.EnemyId);
                    if (enemyWave == null)
                    {
                        enemyWave = enemyWaveList.FirstOrDefault(x => x.EnemyId == enemy.EnemyId);
                    }
                }
                if (enemyWave != null)
                {
                    EnemyView newView = CharacterManager.SpawnEnemyView();
                    newView.transform.position = WaypointDict["Entrance_2"].position;
                    newView.transform.localScale = Vector3.one;
                    newView.Init(enemyWave, WaypointDict["Entrance_2"]);
                    EnemyViewList.Add(newView);
                    _remainEnemyCount++;
                    _totalEnemyCount++;
                }
            }
            else
            {
                Debug.LogWarning("no such enemy: " + enemyId);
            }
        }

        /// <summary>
        /// Parses every wave config of the map the same way ParseEnemySequence does. It logs
        /// entries that have no enemy wave row and StandbyAttack heroes with a count above one, the
        /// entries that parsing would drop or clamp.
        /// </summary>
        public void CheckWaveConfig(int mapId)
        {
            // print wave spawning with no enemy wave
            var list = UserService.WaveConfigList.Where(x => x.MapId == mapId);
            foreach (WaveConfig waveConfig in list)
            {
                string[] enemySequence = waveConfig.EnemySequence.Split(',');
                foreach (string enemySequenceLine in enemySequence)
                {
                    string[] enemySequenceLineWords = enemySequenceLine.Split('-');

                    if (enemySequenceLineWords.Last() != "t")
                    {
                        int count = int.Parse(enemySequenceLineWords.First());
                        if (count > 0)
                        {
                            Enemy enemy = UserService.GetEnemy(int.Parse(enemySequenceLineWords.Last()));
                            EnemyWave enemyWave = UserService.GetEnemyWave(enemy.EnemyType, mapId, waveConfig.Wave, enemy.EnemyId);
                            if (enemyWave == null)
                            {
                                Debug.LogWarning(string.Format("Map {0} Type {1} wave {2} enemyId {3} not found", mapId, enemy.EnemyType, waveConfig.Wave, enemy.EnemyId));
                            }
                            else if (enemyWave.EnemyType == "Hero" && enemyWave.HeroActionType == "StandbyAttack" && count > 1)
                            {
                                Debug.LogWarning(string.Format("Map {0} Type {1} wave {2} enemyId {3} StandbyAttack hero count > 1", mapId, enemy.EnemyType, waveConfig.Wave, enemy.EnemyId));
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

}
