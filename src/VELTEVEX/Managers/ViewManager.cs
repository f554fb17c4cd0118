/*
 * Builds and drives the scene's user interface: it holds serialized references to every world view
 * and panel, starts them in a fixed order at launch, and routes all panel opening and closing,
 * pause and resume, and the device back button. Init stores the previous app version and schedules
 * LoadOthers one second later. LoadOthers initializes the views and then picks a startup path from
 * the tutorial state, the Facebook login state and the saved game action. Three pieces of state
 * are shared across calls: the single current toggle panel, a stack of displayed panels that the
 * panels push and pop themselves, and a cache of tower sprites loaded from Resources. It also
 * formats skill and tower descriptions by filling placeholders in localized text, and maps rarity
 * and currency keys to colors and sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VELTEVEX.Business;
using VELTEVEX.Models;
using VELTEVEX.Services;
using UnityEngine.UI;
using DG.Tweening;
using System;

using Stores;

namespace VELTEVEX.Managers
{
	public class ViewManager : MonoBehaviour
	{
		private IUserService _UserService;
		/// <summary>
		/// Resolved from Melsatra.SC on first access and cached, so no resolution happens until
		/// something reads this property.
		/// </summary>
		public IUserService UserService
		{
			get 
			{
				if (_UserService == null)
				{
					_UserService = Melsatra.SC.Resolve<IUserService>();
				}
				return _UserService;
			}
		}

        ServerEventService _serverEventService;
        /// <summary>
        /// Uses TryResolve rather than Resolve, and the field is cached only once it is non-null,
        /// so a failed lookup is tried again on the next access.
        /// </summary>
        ServerEventService ServerEventService {
            get {
                if (_serverEventService == null)
                {
                    Melsatra.SC.TryResolve<ServerEventService>(out _serverEventService);
                }
                return _serverEventService;
            }
        }
		
		VeltevexFacebookService _facebookService;
		/// <summary>
		/// Resolved lazily in the same way as ServerEventService and retried on each access while
		/// it is still null.
		/// </summary>
		VeltevexFacebookService FacebookService {
			get {
				if (_facebookService == null)
				{
					Melsatra.SC.TryResolve<VeltevexFacebookService>(out _facebookService);
				}
				return _facebookService;
			}
		}
		
		
		/// <summary>
		/// UIAtlas supplies the gacha star icons, and CharacterAtlas supplies the tower and enemy
		/// sprites by names built from their ids.
		/// </summary>
		[Header("Atlas")]
		public Atlas UIAtlas;
        public Atlas IconAtlas;
		public Atlas CharacterAtlas;

		[Header("World Views")]
		public Views.MapView MapView;
		public Views.TowerListView TowerListView;

		/// <summary>
		/// BackButtonClick compares these panel references against the top of the display stack, so
		/// each one must point to the same instance that adds itself to that stack.
		/// </summary>
		[Header("UI Views")]
		public Views.HUDView HUDView; 		
		public Views.TopCurrencyView TopCurrencyView;
		public Views.TowerInfoView TowerInfoView;
		public Views.PlayerSkillPanelView PlayerSkillPanelView;
		public Views.TowerCollectionPanelView TowerCollectionPanelView;
		public Views.TowerGachaPanelView TowerGachaPanelView;
		public Views.EnemyCollectionPanelView EnemyCollectionPanelView;
		public Views.StorePanelView StorePanelView;
        public Views.StoreProductBundlePanelView StoreProductBundlePanelView;
		public Views.MainMenuView MainMenuView;
		public Views.SelectTowerPanelView SelectTowerPanelView;
		public Views.TowerDetailPanelView TowerDetailPanelView;
		public Views.EnemyDetailPanelView EnemyDetailPanelView;
		public Views.LoseWavePanelView LoseWavePanelView;
		public Views.FinishMapPanelView FinishMapPanelView;
		public Views.LoseElementWavePanelView LoseElementWavePanelView;
        public Views.FinishElementMapPanelView FinishElementMapPanelView;
        public Views.SelectMapPanelView SelectMapPanelView;
		public Views.TimeWarpPanelView TimeWarpPanelView;
		public Views.TryAgainPanelView TryAgainPanelView;
		public Views.SalesmanPanelView SalesmanPanelView;
        public Views.SalesmanBundlePanelView SalesmanBundlePanelView;
		public Views.BonusmanPanelView BonusmanPanelView;
		public Views.ServerMailPanelView ServerMailPanelView;
		public Views.SettingPanelView SettingPanelView;
		public Views.MoreGamePanelView MoreGamePanelView;
		public Views.AchievementPanelView AchievementPanelView;
		public Views.CurrencyStorePanelView CurrencyStorePanelView;
		public Views.EarnPanelView EarnPanelView;
		public Views.EarnTowerOverlayView EarnTowerOverlayView;
		public Views.LoadingTextView LoadingTextView;
		public Views.LoadingScreenView LoadingScreenView;
		public Views.AlertPanelView AlertPanelView;
		public Views.NoAdsPanelView NoAdsPanelView;
		public Views.TransitionOverlayView TransitionOverlayView;
		public Views.IntroPanelView IntroPanelView;
		public Views.WhatsNewPanelView WhatsNewPanelView;
		public Views.CloudActionPanelView CloudActionPanelView;
		public Views.QuitGamePanelView QuitGamePanelView;
		public Views.RateUsPanelView RateUsPanelView;
		public Views.ThankForRatingPanelView ThankForRatingPanelView;
        public Views.FBSharePanelView FBSharePanelView;
        public Views.SpEventHowPanelView SpEventHowPanelView;
        public Views.SpEventMainPanelView SpEventMainPanelView;
        public Views.SpEventEndPanelView SpEventEndPanelView;
        public Views.FBLoginPanelView FBLoginPanelView;
        public Views.FBLoginSuccessPanelView FBLoginSuccessPanelView;
        public Views.FBRestoreSavePanelView FBRestoreSavePanelView;
        public Views.FBSaveFoundPanelView FBSaveFoundPanelView;
        public Views.ServerLoadingPanelView ServerLoadingPanelView;
        public Views.YesNoAlertPanelView YesNoAlertPanelView;
        public Views.ChooseSkillPanelView ChooseSkillPanelView;
        public Views.SkillDamagePanelView SkillDamagePanelView;
        public Views.ElementEffectPanelView ElementEffectPanelView;
        public Views.LeaderboardPanelView LeaderboardPanelView;
		public Views.FBInviteFriendPanelView FBInviteFriendPanelView;
		
        [Header("Tutorial")]
        public Views.TutorialListView TutorialListView;

		[Header("Canvas")]
		public Canvas CanvasUI;

		[Header("Safe Region")]
		public RectTransform SafeRegion;
		/// <summary>
		/// Init hides both block objects, and nothing else in this class shows them again.
		/// </summary>
		public GameObject ImageIphoneXTopBlock;
		public GameObject ImageIphoneXBottomBlock;

        /// <summary>
        /// Holds the rect last applied to SafeRegion so that UpdateToSafeRegion only rewrites the
        /// anchors when the rect changes; it starts as an empty rect, so the first call applies the
        /// anchors.
        /// </summary>
        Rect _lastSafeArea = new Rect(0,0,0,0);
		
		/// <summary>
		/// GameSpeed is the Time.timeScale that CheckResumeGame restores when play may continue.
		/// </summary>
		[Header("Other Att")]
		public float GameSpeed = 1;
		
		/// <summary>
		/// Holds the one panel opened through ToggleShow, so at most one toggle panel is open at a
		/// time; null means none is open.
		/// </summary>
		Views.BaseTogglePanelView _currentTogglePanel;
        
        /// <summary>
        /// Set by Init and later passed to UserService.AppUpdateHandle in LoadOthers, so Init must
        /// run first.
        /// </summary>
        IList<int> _previousVersion;


        /// <summary>
        /// Cache used by GetTowerRawSprite, keyed by "tower_" plus the tower id;
        /// RemoveAllTowerRawSprite unloads every entry and empties it.
        /// </summary>
        public Dictionary<string, Sprite> TowerSpriteDict = new Dictionary<string, Sprite>();

		#region Method

		public Views.BaseTogglePanelView GetCurrentTogglePanel()
		{
			return _currentTogglePanel;
		}

		public void InitLoadingScreen()
		{
			LoadingScreenView.gameObject.SetActive(true);
			LoadingScreenView.Init();
		}
		
		/// <summary>
		/// Activates the root objects of the HUD, menu, overlay, tutorial, map and tower list,
		/// without initializing them.
		/// </summary>
		public void ShowSpawnPoolParentViews()
		{
			HUDView.gameObject.SetActive(true);
			MainMenuView.gameObject.SetActive(true);
			TransitionOverlayView.gameObject.SetActive(true);
			TutorialListView.gameObject.SetActive(true);
			MapView.gameObject.SetActive(true);
			TowerListView.gameObject.SetActive(true);
		}

		/// <summary>
		/// Returns the whole screen with its origin at zero, so the anchors that UpdateToSafeRegion
		/// derives from it always span the full canvas.
		/// </summary>
		Rect GetSafeArea()
		{
			float width = Screen.width;
			float height = Screen.height;
			float x = 0;
			float y = 0;
			return new Rect(x,y,width,height);
		}
		
        public void UpdateToSafeRegion()
		{
			Rect safeArea = GetSafeArea();

			// Rect inequality compares position and size, so a resolution change triggers a new
			// anchor calculation.
			if(_lastSafeArea != safeArea)
			{
				Vector2 newAnchorMin = safeArea.position;
				Vector2 newAnchorMax = safeArea.position + safeArea.size;
				
				// Converts pixels to the 0..1 anchor space: on a 1080x1920 screen a full-screen
				// rect gives anchorMin (0/1080, 0/1920) = (0,0) and anchorMax (1080/1080,
				// 1920/1920) = (1,1).
				newAnchorMin.x /= Screen.width;
				newAnchorMin.y /= Screen.height;
				newAnchorMax.x /= Screen.width;
				newAnchorMax.y /= Screen.height;
				
				SafeRegion.anchorMin = newAnchorMin;
				SafeRegion.anchorMax = newAnchorMax;
			
                _lastSafeArea = safeArea;
			}
		}
		
		/// <summary>
		/// Entry point of the UI start-up; previousVersion is only stored here and is consumed
		/// later by LoadOthers.
		/// </summary>
		public void Init(IList<int> previousVersion)
        {
            _previousVersion = previousVersion;

            LoadAllTowerSprites();

            ImageIphoneXTopBlock.SetActive(false);
            ImageIphoneXBottomBlock.SetActive(false);

            // Invoke looks the method up by its name string, so renaming LoadOthers without
            // updating this string would stop the rest of start-up from ever running.
            Invoke("LoadOthers", 1f);
		}

	    /// <summary>
	    /// Initializes the HUD, the top currency bar, the main menu and the transition overlay,
	    /// then hides the currency bar until ToggleTopCurrencyView(true) shows it again.
	    /// </summary>
	    public void InitHUD()
	    {
	        HUDView.Init();
	        TopCurrencyView.Init();
	        MainMenuView.Init();
	        TransitionOverlayView.Init();

	        ToggleTopCurrencyView(false);
	    }

        /// <summary>
        /// Second start-up stage, reached through Invoke from Init; the views it initializes here
        /// must be ready before the game-state checks at its end call into MainMenuView and the
        /// lose panels.
        /// </summary>
        public void LoadOthers()
        {
            MapView.Init();
            TowerListView.Init();
            InitHUD();
            TutorialListView.Init();

            LoadingScreenView.PlayCloseAnimation();

            // While the "Wave3LikeBubble" tutorial is unfinished only the intro plays, and the
            // Facebook, what's-new and update-refund steps are skipped entirely.
            if (!UserService.IsTutorialFinished("Wave3LikeBubble")) {
                IntroPanelView.Init();
                IntroPanelView.Show();
                HUDView.SoundManager.PlayMusic("background_music_cutscene");
            }
            else {
                // The intro panel is destroyed rather than hidden, which is why PauseGame and
                // BackButtonClick check IntroPanelView for null before using it.
                Destroy(IntroPanelView.gameObject);
                Resources.UnloadUnusedAssets();
                MapView.SpawnPlayer();
                HUDView.SoundManager.PlayMusic("background_music");

                // A logged-in player with a save found on the server goes straight into the login
                // shortcut, which can offer to restore that save instead of showing the what's-new
                // panel.
                if (FacebookService.IsLoggedIn && FacebookService.IsFoundSave) {
					FBLoginShotCut(() => 
					{
								// Once the login flow finishes, any saved action other than
								// WaveLose, FinishMap or TowerSetup is reset to WaveActive, so
								// those three states survive for the checks at the end of
								// LoadOthers.
								if (UserService.UserData.ActionType != GameAction.WaveLose
								    && UserService.UserData.ActionType != GameAction.FinishMap
								    && UserService.UserData.ActionType != GameAction.TowerSetup) {
									UserService.UpdateGameAction(GameAction.WaveActive);
								}
					});

                } else {
                    // Without a server save to restore, the local data is uploaded first; the
                    // result is only logged and does not change the flow.
                    FacebookService.SaveData((bool success) => {
                        Debug.Log("save facebook in start game success:" + success.ToString());
                    });
                    
                    WhatsNewPanelView.Show();
                    // Runs after the what's-new panel closes: a summonable event tower whose event
                    // has ended, or whose tower differs from the current event's tower, shows the
                    // event-end panel with the tower popovers hidden until that panel's callback
                    // turns them back on.
                    WhatsNewPanelView.Init(() => {
                        UserEvent userEvent = UserService.GetCanSummonEventTower();                
                        if (userEvent != null) {
                            if ( !ServerEventService.EventOn || ServerEventService.TowerId!=userEvent.Event.TowerId  )
                            {
                                Melsatra.SC.Resolve<PopoverManager>().TurnOnTowerPopoverParent(false);
                                SpEventEndPanelView.Show();
                                SpEventEndPanelView.Init(userEvent, () => {
                                    Melsatra.SC.Resolve<PopoverManager>().TurnOnTowerPopoverParent(true);
                                });
                            }
                        } else {
                            // With no pending event tower, the event panel opens automatically
                            // only while an event is on and the "first_event_how" preference key
                            // has never been written.
                            if (ServerEventService.EventOn && !PlayerPrefs.HasKey("first_event_how")) {
                                HUDView.OnBtnEventClick();
                            }
                        }
                    });
                }
                
                {
                    // AppUpdateHandle fills both amounts by ref; a refund in either currency is
                    // then reported through the alert, formatted with the coin amount and the gem
                    // amount as arguments 0 and 1.
                    long coinAmount = 0;
                    long gemAmount = 0;
                    UserService.AppUpdateHandle(this._previousVersion, ref coinAmount, ref gemAmount);
                    if (coinAmount > 0 || gemAmount > 0) {
                        AlertPanelView.Init(String.Format(UserService.GetUIText("PlayerSkillRefundCurrencyText"), coinAmount, gemAmount), false);
                        AlertPanelView.Show();
                    }
                }
            }
			
            // This step and the action-state checks below run on both start-up paths, including
            // the intro path.
            RefreshLanguage();
			
            // Restores the screen for an interrupted session: a lost wave reopens its lose panel,
            // and tower setup rebuilds the obstacle views before entering setup mode.
            if (UserService.UserData.ActionType == GameAction.WaveLose) {
				ShowLoseWavePanel();
			} else if (UserService.UserData.ActionType == GameAction.TowerSetup) {
                MapView.RestoreAllObstacleView(false);
				MainMenuView.EnterTowerSetupMode();
            }
        }

		/// <summary>
		/// Picks the element-map or the normal lose panel by the current map's type; nothing is
		/// shown if the current map id resolves to no map.
		/// </summary>
		public void ShowLoseWavePanel()
		{
			Map curMap = UserService.GetMap(UserService.UserData.CurrentMapId);
            if (curMap != null) {
                if (curMap.MapType == MapType.Element) {
                    LoseElementWavePanelView.Show();
                    LoseElementWavePanelView.Init();
                } else {
                    LoseWavePanelView.Show();
                    LoseWavePanelView.Init();
                }
            }
		}

		/// <summary>
		/// For element maps this also records the damage high score and grants the rank reward
		/// before showing the finish panel; other map types only show the normal finish panel.
		/// </summary>
		public void ShowFinishMapPanel()
		{
            Map map = UserService.GetMap(UserService.UserData.CurrentMapId);
			if (map != null) {
				if (map.MapType == MapType.Element) {
                    // Only "Hard" and "Normal" levels are compared against their stored best
                    // damage, so any other level string never submits a score.
                    if ((map.MapLevel == "Hard" && UserService.UserData.ElementHardMaxDamage < UserService.UserData.TotalDamage)
                        || (map.MapLevel == "Normal" && UserService.UserData.ElementNormalMaxDamage < UserService.UserData.TotalDamage)) {
                        {
                            // Hard maps submit to leaderboard 2 and Normal maps to leaderboard 1.
                            int leaderboardId = map.MapLevel == "Hard" ? 2 : 1;
                            FacebookService.SubmitScore(leaderboardId, UserService.UserData.TotalDamage, (bool success) => {
                                if (success) {
                                    if (map.MapLevel == "Hard") {
                                        UserService.UserData.ElementHardMaxDamage = UserService.UserData.TotalDamage;
                                    } else {
                                        UserService.UserData.ElementNormalMaxDamage = UserService.UserData.TotalDamage;
                                    }
                                    // The stored best is raised and saved only inside the success
                                    // callback, so a failed submission leaves the old best and the
                                    // score is submitted again on the next finish that beats it.
                                    UserDataDao.Save(UserService.UserData);
                                }
                            });
                        }
                    }

                    {
                        // Runs whether or not a new best was set; a zero or negative reward grants
                        // nothing.
                        long rankReward = UserService.GetRankReward(map.MapLevel, UserService.UserData.TotalDamage);
                        if (rankReward > 0) {
                            UserService.EarnPowerStone(rankReward);
                        }
                    }

                    FinishElementMapPanelView.Init();
                    FinishElementMapPanelView.Show();
				} else {
                    FinishMapPanelView.Init();
                    FinishMapPanelView.Show();
				}
			}
		}

        // Return true if the panel is open
		public bool ToggleShow(Views.BaseTogglePanelView targetPanel)
		{
			// Asking again for the panel that is already current leaves it open and returns false;
			// any other panel closes the current one first, so at most one toggle panel is open.
			if (_currentTogglePanel == targetPanel)
			{
				return false;
			}
			else
			{
                if (_currentTogglePanel != null)
                {
                    _currentTogglePanel.Close();
				}

                targetPanel.Show();
				_currentTogglePanel = targetPanel;
                return true;
			}
		}
		
		/// <summary>
		/// With no argument it closes whatever toggle panel is current; with a panel it closes only
		/// if that panel is the current one, and otherwise does nothing.
		/// </summary>
		public void ToggleClose(Views.BaseTogglePanelView targetPanel = null)
		{
			if (targetPanel == null && _currentTogglePanel != null) {
				_currentTogglePanel.Close();
				_currentTogglePanel = null;
			}

			// After the first block has run the current panel is null, so a null target never
			// enters this block a second time.
			if (_currentTogglePanel == targetPanel && targetPanel != null) {
				_currentTogglePanel.Close();
				_currentTogglePanel = null;
			}
		}

        /// <summary>
        /// Showing also calls Init, so the displayed currency values are refreshed on every show.
        /// </summary>
        public void ToggleTopCurrencyView(bool show)
        {
            if (show) {
                TopCurrencyView.Show();
                TopCurrencyView.Init();
            } else {
                TopCurrencyView.Close();
            }
        }

		/// <summary>
		/// Clears the toggle panel first so that _currentTogglePanel does not keep pointing at a
		/// panel closed by the sweep below.
		/// </summary>
		public void CloseAllPanel()
		{
			if (_currentTogglePanel != null)
			{
				_currentTogglePanel.Close();
				_currentTogglePanel = null;
			}

			// GetComponentsInChildren without includeInactive returns only active components, so
			// panels that are already hidden are not closed again.
			Views.BasePanelView[] panels = CanvasUI.GetComponentsInChildren<Views.BasePanelView>();

			foreach (var panel in panels)
			{
				panel.Close();
			}
		}

		public void CloseTowerInfoPanel()
		{
			if (TowerInfoView.IsShowing())
			{
				TowerInfoView.Close();
			}
		}

		/// <summary>
		/// Each mode property just compares MainMenuView.CurrentMenuType with one menu type, so at
		/// most one of them is true at a time.
		/// </summary>
		public bool IsEditMode { get { return MainMenuView.CurrentMenuType == MainMenuType.Edit; } }
		public bool IsTowerSetupMode { get { return MainMenuView.CurrentMenuType == MainMenuType.TowerSetup; } }
		public bool IsNoneMode { get { return MainMenuView.CurrentMenuType == MainMenuType.None; } }
		public bool IsMenuMode { get { return MainMenuView.CurrentMenuType == MainMenuType.Menu; } }
		
		/// <summary>
		/// Stops game time with a timeScale of 0 and lowers the music to half volume.
		/// </summary>
		public void PauseGame()
		{
			Time.timeScale = 0;
			// Volume drops to 0.5 only from exactly 1 and not while the intro is playing;
			// CheckResumeGame restores it only from exactly 0.5, so a volume the player set to
			// some other value is left alone.
			if (HUDView.SoundManager.MusicVolume == 1) {
				if (IntroPanelView == null || IntroPanelView.gameObject.activeSelf == false) {
					HUDView.SoundManager.MusicVolume = 0.5f;
				}
			}
		}
		
		/// <summary>
		/// Play resumes at GameSpeed only in HUD mode with none of the listed blocking panels
		/// active; otherwise time stays at 0, so calling this while such a panel is open keeps the
		/// game paused.
		/// </summary>
		public void CheckResumeGame()
		{
			Time.timeScale = (MainMenuView.CurrentMenuType == MainMenuType.HUD &&
                              !ServerMailPanelView.isActiveAndEnabled &&
                              !SpEventMainPanelView.isActiveAndEnabled &&
                              !SpEventEndPanelView.isActiveAndEnabled &&
                              !FBLoginPanelView.isActiveAndEnabled &&
                              !FBSaveFoundPanelView.isActiveAndEnabled &&
                              !SelectMapPanelView.isActiveAndEnabled &&
							  !FBInviteFriendPanelView.isActiveAndEnabled)
              ? GameSpeed : 0;
			if (Time.timeScale > 0) {
				if (HUDView.SoundManager.MusicVolume == 0.5f) {
					HUDView.SoundManager.MusicVolume = 1f;
				}
			}
		}
		
		/// <summary>
		/// Updates the gacha level star.
		/// </summary>
		/// <param name="gachaLevel">Gacha level.</param>
		/// <param name="starList">Star list.</param>
		public void UpdateGachaLevelStarList(int gachaLevel, List<Image> starList)
		{
			// Every three levels share a medal color: 1–3 bronze, 4–6 silver, 7–9 gold, and any
			// other value falls back to bronze; starList must hold at least three images.
			string iconName = "icon_skill_bronze";
			if (gachaLevel >= 4 && gachaLevel <= 6) {
				iconName = "icon_skill_silver";
			} else if (gachaLevel >= 7 && gachaLevel <= 9) {
				iconName = "icon_skill_gold";
			}
			
			Image mainStarImage = starList[0];
			Sprite starSprite = UIAtlas.GetSprite(iconName);
			starList[2].sprite = starSprite;
			starList[1].sprite = starSprite;
			mainStarImage.sprite = starSprite;
			
			// The level's position within its group of three sets the number of stars shown: level
			// 4 (4%3=1) shows one star, level 5 (remainder 2) shows two, and level 6 (remainder 0)
			// shows all three.
			starList[1].gameObject.SetActive(gachaLevel % 3 != 1);
			starList[2].gameObject.SetActive(gachaLevel % 3 == 0);
		}

		/// <summary>
		/// Unknown or null rarity keys fall through to a fixed fallback color instead of throwing;
		/// the two methods below follow the same pattern.
		/// </summary>
		public Color GetRarityColor(string rarity)
		{
			switch (rarity) 
			{
				case RarityType.Common: return GameColor.Common;
				case RarityType.Rare: return GameColor.Rare;
				case RarityType.Epic: return GameColor.Epic;
				case RarityType.Legendary: return GameColor.Legendary;
                case RarityType.Ultra: return GameColor.Ultra;
				default: return new Color32(223, 204, 174, 255);
			}
		}

		public Color GetRarityLevelBackgroundColor(string rarity)
		{
			switch (rarity) 
			{
				case RarityType.Common: return GameColor.CommonLevelBackground;
				case RarityType.Rare: return GameColor.RareLevelBackground;
				case RarityType.Epic: return GameColor.EpicLevelBackground;
				case RarityType.Legendary: return GameColor.LegendaryLevelBackground;
				case RarityType.Ultra: return GameColor.UltraLevelBackground;
				default: return new Color32(223, 204, 174, 255);
			}
		}
		
		public Color GetRarityForegroundColor(string rarity)
		{
			switch (rarity) 
			{
				case RarityType.Common: return GameColor.CommonForeground;
				case RarityType.Rare: return GameColor.RareForeground;
				case RarityType.Epic: return GameColor.EpicForeground;
				case RarityType.Legendary: return GameColor.LegendaryForeground;
				case RarityType.Ultra: return GameColor.UltraForeground;
				default: return new Color32(223, 204, 174, 255);
			}
		}
		
		/// <summary>
		/// An unknown currency key returns white.
		/// </summary>
		public Color GetCurrencyColor(string currencyType)
		{
			switch (currencyType) 
			{
				case CurrencyType.Coin: return GameColor.Coin;
				case CurrencyType.Gem: return GameColor.Gem;
				case CurrencyType.Orb: return GameColor.Orb;
				case CurrencyType.PowerStone: return GameColor.PowerStone;
				default: return Color.white;
			}
		}

		public string GetPlayerSkillDescription(UserPlayerSkill userPlayerSkill)
		{
        	// Uses the current upgrade when the skill has one and the next upgrade otherwise, so
        	// an unowned skill describes its first level; each placeholder is replaced with a
        	// colored value.
        	string result = (userPlayerSkill.CurrentPlayerSkillUpgrade != null)
            	? UserService.GetOtherText("PlayerSkillDescription", userPlayerSkill.PlayerSkillId).Replace("[AMOUNT]", "<color=#00ACB6>" + Converters.FloatText(userPlayerSkill.CurrentPlayerSkillUpgrade.Amount) + "</color>")
            	: UserService.GetOtherText("PlayerSkillDescription", userPlayerSkill.PlayerSkillId).Replace("[AMOUNT]", "<color=#00ACB6>" + Converters.FloatText(userPlayerSkill.NextPlayerSkillUpgrade.Amount) + "</color>");
        	// Percentages are stored as fractions, so 0.25 becomes "25" before the text's own %
        	// sign is moved inside the color tag below.
        	result = (userPlayerSkill.CurrentPlayerSkillUpgrade != null)
            	? result.Replace("[AMOUNT_PERCENTAGE]", "<color=#00ACB6>" + Converters.FloatText(userPlayerSkill.CurrentPlayerSkillUpgrade.Amount * 100) + "</color>")
            	: result.Replace("[AMOUNT_PERCENTAGE]", "<color=#00ACB6>" + Converters.FloatText(userPlayerSkill.NextPlayerSkillUpgrade.Amount * 100) + "</color>");
        	result = (userPlayerSkill.CurrentPlayerSkillUpgrade != null)
				? result.Replace("[DURATION]", "<color=#00ACB6>" + userPlayerSkill.CurrentPlayerSkillUpgrade.Duration.ToString() + "</color>")
            	: result.Replace("[DURATION]", "<color=#00ACB6>" + userPlayerSkill.NextPlayerSkillUpgrade.Duration.ToString() + "</color>");
        	result = (userPlayerSkill.CurrentPlayerSkillUpgrade != null)
            	? result.Replace("[COOLDOWN]", "<color=#00ACB6>" + userPlayerSkill.CurrentPlayerSkillUpgrade.CooldownTime.ToString() + "</color>")
            	: result.Replace("[COOLDOWN]", "<color=#00ACB6>" + userPlayerSkill.NextPlayerSkillUpgrade.CooldownTime.ToString() + "</color>");
			// Pulls a unit suffix that follows a value into the colored span, so
			// "<color=#00ACB6>5</color>s" becomes "<color=#00ACB6>5s</color>"; the same two
			// replacements end every description method here.
			result = result.Replace("</color>s", "s</color>");
			result = result.Replace("</color>%", "%</color>");
			
			return result;
		}
		
		public string GetTowerAttackDescription(UserTower userTower)
		{
			// The attack placeholder is always filled, while the interval is filled only for
			// towers that can attack.
			string result = UserService.GetTowerText("TowerAttackDescription", userTower.TowerId);
			result = result.Replace("[ATTACK]", "<color=#1ED1D8>" + UserService.GetUserTowerBaseAttack(userTower) + "</color>");
			
			if (userTower.Tower.CanAttack()) {
				if (userTower.CurrentTowerUpgrade.Speed > 0f) {
					// Shows seconds per attack as the inverse of the upgrade speed, so a speed of
					// 2 prints 0.5; a zero speed only logs a warning and leaves [TIME] in the
					// text.
					result = result.Replace("[TIME]", "<color=#1ED1D8>" + Converters.FloatText(1f / userTower.CurrentTowerUpgrade.Speed) + "</color>");
				} else {
					Debug.LogWarning("user tower " + userTower.TowerId + " has zero tower attack speed");
				}
			}
			
			result = result.Replace("</color>s", "s</color>");
			result = result.Replace("</color>%", "%</color>");
			
			return result;
		}
		
		public string GetTowerSkillName(UserTower userTower)
		{
			return string.Format(UserService.GetUIText("SkillTitleText"), UserService.GetTowerText("TowerSkillName", userTower.TowerId));
		}
		
		public string GetTowerSkillDescription(UserTower userTower)
		{
			// Towers without a skill get an empty string rather than their raw skill text.
			if (userTower.TowerSkill == null) {
				return string.Empty;
			}
			
			string result = UserService.GetTowerText("TowerSkillDescription", userTower.TowerId);
			result = result.Replace("[AMOUNT]", "<color=#1ED1D8>" + Converters.FloatText(userTower.TowerSkill.Amount * 100f) + "</color>");
			result = result.Replace("[ATTACK_MULTIPLIER]", "<color=#1ED1D8>" + Converters.FloatText(userTower.TowerSkill.AttackMultiplier * 100f) + "</color>");

			// Defaults to multiplier × base attack × 100, for example 0.5 × 20 × 100 = 1000.
			float skillPercentage = userTower.TowerSkill.AttackMultiplier * UserService.GetUserTowerBaseAttack(userTower) * 100f;
            if (userTower.Tower.TowerType == TowerType.AttBuff || userTower.Tower.TowerType == TowerType.Buff)
            {
                // For buff and attack-buff towers the upgrade's Buff value replaces that product
                // entirely.
                skillPercentage = userTower.CurrentTowerUpgrade.Buff;
            }
            if (userTower.Tower.GachaLevelBonusType == GachaLevelBonusType.Skill)
            {
                // The gacha-level multiplier applies to the percentage only when the tower's bonus
                // type is Skill and to the duration only when it is SkillDuration, never to both.
                skillPercentage *= UserService.GetTowerGachaLevelMultiplier(userTower);
            }
            result = result.Replace("[SKILL_PERCENTAGE]", "<color=#1ED1D8>" + Converters.FloatText(skillPercentage) + "</color>");

            float skillDuration = userTower.TowerSkill.Duration;
            if (userTower.Tower.GachaLevelBonusType == GachaLevelBonusType.SkillDuration)
            {
                skillDuration *= UserService.GetTowerGachaLevelMultiplier(userTower);
            }
			result = result.Replace("[DURATION]", "<color=#1ED1D8>" + Converters.FloatText(skillDuration) + "</color>");
			// Same inverse as the attack interval; with a zero skill speed [TIME] stays unreplaced
			// and a warning is logged.
			if (userTower.TowerSkill.Speed > 0f) {
				result = result.Replace("[TIME]", "<color=#1ED1D8>" + Converters.FloatText(1 / userTower.TowerSkill.Speed) + "</color>");
			} else {
				Debug.LogWarning("user tower " + userTower.TowerId + " has zero tower skill speed");
			}
			
			result = result.Replace("</color>s", "s</color>");
			result = result.Replace("</color>%", "%</color>");
			
			return result;
		}

		public void LoadAllTowerSprites()
		{
		}

		/// <summary>
		/// Reads from the packed CharacterAtlas, while GetTowerRawSprite loads the separate texture
		/// from Resources under the same "tower_&lt;id&gt;" name.
		/// </summary>
		public Sprite GetTowerSprite(UserTower userTower)
		{
			return CharacterAtlas.GetSprite("tower_" + userTower.Tower.TowerId.ToString());
		}

		public Sprite GetTowerRawSprite(UserTower userTower)
		{
			string spriteName = "tower_" + userTower.Tower.TowerId.ToString();
			// Cache hits return immediately; a miss loads from Resources/Textures/Tower.
			if (TowerSpriteDict.ContainsKey(spriteName))
				return TowerSpriteDict[spriteName];
			
			var sprite = Resources.Load<Sprite>("Textures/Tower/" + spriteName);
			// Only successful loads are cached, so a missing sprite returns null and is looked up
			// again on every later call.
			if (sprite != null) {
				TowerSpriteDict[spriteName] = sprite;
				return sprite;
			}
			
			return null;
		}

		/// <summary>
		/// Each cached sprite is unloaded through Resources.UnloadAsset before the cache is
		/// cleared, so callers should not keep using sprites they got earlier; later requests load
		/// them again.
		/// </summary>
		public void RemoveAllTowerRawSprite()
		{
			foreach (var towerSprite in TowerSpriteDict) 
			{
				Resources.UnloadAsset(towerSprite.Value);
			}
			TowerSpriteDict.Clear();
		}
		
		/// <summary>
		/// Forwards to the id overload, which builds the atlas name "enemy_" plus the id.
		/// </summary>
		public Sprite GetEnemySprite(UserEnemy userEnemy)
		{
			return GetEnemySprite(userEnemy.EnemyId);
		}
		
		public Sprite GetEnemySprite(int enemyId)
		{
			return CharacterAtlas.GetSprite("enemy_" + enemyId.ToString());
		}

		/// <summary>
		/// Returns false without rolling when the player cannot afford the chosen gacha; otherwise
		/// it spends through UserService.GachaTowerPiece and shows the result overlay without
		/// animation.
		/// </summary>
		public bool GachaTowerPiece(string gachaType, bool spend = true)
		{
			List<GachaInfo> gachaInfo = new List<GachaInfo>();
			// The orb price comes from the "GachaOrb" config value, and the rare roll costs three
			// times that, so a config of 10 charges 30 orbs.
			int orbSpend = (int)UserService.GetGeneralConfig("GachaOrb");
			switch(gachaType)
			{
				case "OrbGacha": 	if (!UserService.CanSpendCurrency(CurrencyType.Orb, orbSpend)) return false;
					gachaInfo = UserService.GachaTowerPiece(CurrencyType.Orb, orbSpend, RarityType.Common);
					break;
				case "OrbGachaRare": 	if (!UserService.CanSpendCurrency(CurrencyType.Orb, orbSpend * 3)) return false;
					gachaInfo = UserService.GachaTowerPiece(CurrencyType.Orb, orbSpend * 3, RarityType.Rare);
					break;
				case "GemGachaEpic": 	if (!UserService.CanSpendCurrency(CurrencyType.Gem, (int)UserService.GetGeneralConfig("GachaGem"))) return false;
					gachaInfo = UserService.GachaTowerPiece(CurrencyType.Gem, (int)UserService.GetGeneralConfig("GachaGem"), RarityType.Epic);
					break;
			}

			// The overlay is shown before Init receives the results, the same order
			// ShowGachaAnimation uses.
			EarnTowerOverlayView.Show();
			EarnTowerOverlayView.Init(gachaInfo, false);
			
			return true;
		}

		/// <summary>
		/// Opens the gacha panel underneath the result overlay, plays the animated reveal and
		/// passes cb on to the overlay.
		/// </summary>
		public void ShowGachaAnimation(List<GachaInfo> gachaInfoList, Action cb = null)
		{
			TowerGachaPanelView.Show();
			TowerGachaPanelView.Init(false);
			EarnTowerOverlayView.Show();
			EarnTowerOverlayView.Init(gachaInfoList, true, cb);
		}

		public void OpenFacebookLink()
		{
			Application.OpenURL("https://www.facebook.com/examplegame");
		}

        public void OpenTTBLink()
        {
            Application.OpenURL("http://m.onelink.me/TTB_LINK_ID");
        }

        public void OpenEVLLink()
        {
            Application.OpenURL("http://m.onelink.me/EVL_LINK_ID");
        }

        public void OpenREDLink()
        {
            Application.OpenURL("http://m.onelink.me/RED_LINK_ID");
        }

        public void OpenMCGLink()
        {
            Application.OpenURL("https://go.onelink.me/MCG_LINK_ID");
        }

		/// <summary>
		/// Shows and refreshes the server loading panel, or closes it; BackButtonClick ignores the
		/// back button while this panel is on top.
		/// </summary>
		public void ShowLoadingText(bool show)
		{
			if (show) {
				ServerLoadingPanelView.Show();
				ServerLoadingPanelView.Init();
			} else {
				ServerLoadingPanelView.Close();
			}
		}

		/// <summary>
		/// Disabling the canvas raycaster blocks all pointer input to the UI while the views stay
		/// visible.
		/// </summary>
		public void EnableGraphicRaycaster(bool flag)
		{
			CanvasUI.GetComponent<GraphicRaycaster>().enabled = flag;
		}

		/// <summary>
		/// Refreshes the text only on the HUD, main menu, setting panel and transition overlay;
		/// other panels are not refreshed here.
		/// </summary>
		public void RefreshLanguage()
		{
			HUDView.RefreshLanguage();
			MainMenuView.RefreshLanguage();
			SettingPanelView.RefreshLanguage();
			TransitionOverlayView.RefreshLanguage();
		}

        /// <summary>
        /// Opens the login panel in skip-success mode and starts the connection immediately, so no
        /// player tap is needed.
        /// </summary>
        public void FBLoginShotCut(System.Action cb = null) {
            ShowFBLogin(true, cb);
            FBLoginPanelView.OnBtnConnectNowClick();
        }

        /// <summary>
        /// cb runs once when the login flow ends: directly on a failed login or when no server save
        /// exists, or after the save-found panel closes.
        /// </summary>
        public void ShowFBLogin(bool skipSuccessPanel = false, System.Action cb = null) {
            FBLoginPanelView.Show();
            FBLoginPanelView.Init((logined, data) => {
                // The login result is tracked only when the success panel is not skipped, so the
                // automatic shortcut login sends no tracking event.
                if (!skipSuccessPanel) {
                    UserService.TapjoyTrackEvent(logined ? "FacebookLogin_Success" : "FacebookLogin_Fail", 1, 0, "fbLoginPanel");
                }

                if (!logined) {
                    if (cb != null) {
                        cb();
                    }
                } else {
                    // The shortcut path goes straight to the save-found panel when server data
                    // exists, skipping the success panel.
                    if (skipSuccessPanel) {
                        if (data == null) {
                            if (cb != null) {
                                cb();
                            }
                        } else {
                            FBSaveFoundPanelView.Show();
                            FBSaveFoundPanelView.Init(data, () => {
                                if (cb != null) {
                                    cb();
                                }
                            });    
                        }
                    } else {
                        // The interactive path shows the success panel first and only checks for a
                        // server save after that panel's callback runs.
                        FBLoginSuccessPanelView.Show();
                        FBLoginSuccessPanelView.Init(() => {
                            if (data == null) {
                                if (cb != null) {
                                    cb();
                                }
                            } else {
                                FBSaveFoundPanelView.Show();
                                FBSaveFoundPanelView.Init(data, () => {
                                    if (cb != null) {
                                        cb();
                                    }
                                });   
                            }
                        });
                    }
                }                
            });
        }

		/// <summary>
		/// Created on first access; panels push themselves when shown and remove themselves when
		/// closed, and the last element is treated as the topmost panel.
		/// </summary>
		List<Views.BasePanelView> _stackDisplayPanel;
        List<Views.BasePanelView> StackDisplayPanel {
            get
            {
                if (_stackDisplayPanel == null)
                {
                    _stackDisplayPanel = new List<Views.BasePanelView>();                    
                }
                return _stackDisplayPanel;
            }
        }
        /// <summary>
        /// Duplicates are allowed; List.Remove takes out only the first matching entry, so a panel
        /// added twice stays listed once.
        /// </summary>
        public void AddShowPanelToStack(Views.BasePanelView panel)
        {
            StackDisplayPanel.Add(panel);                       
        }
        public void RemoveShowPanelInStack(Views.BasePanelView panel)
        {
            StackDisplayPanel.Remove(panel);
        }
        /// <summary>
        /// True while any panel is registered on the display stack.
        /// </summary>
        public bool HavePanelPopup()
        {
            return (StackDisplayPanel.Count > 0);
        }
        /// <summary>
        /// Handles the device back button by acting on the topmost stacked panel as if its dismiss
        /// button was pressed, falling back to leaving edit mode and then to the quit prompt.
        /// </summary>
        public void BackButtonClick()
        {
            // Back is ignored completely while the loading screen or the intro is showing.
            if (LoadingScreenView != null && LoadingScreenView.IsShowing()) return;
            if (IntroPanelView != null && IntroPanelView.IsShowing()) return;

            // While any tutorial object exists, back is swallowed, except that it can still
            // dismiss the quit prompt when that is on top.
            if (this.TutorialListView.transform.childCount>0)
            {
                if (this.StackDisplayPanel.Count > 0 && this.StackDisplayPanel[this.StackDisplayPanel.Count - 1] == QuitGamePanelView)
                {
                    this.StackDisplayPanel[this.StackDisplayPanel.Count - 1].OnCloseButtonClick();
                }
                return;
            }
			

            // The what's-new panel is closed before the stack is looked at, whatever the stack
            // holds.
            if (WhatsNewPanelView != null && WhatsNewPanelView.IsShowing()) {
                WhatsNewPanelView.OnCloseButtonClick();
                return;
            }

            // Panels with no plain close are mapped to the button that moves the flow on, such as
            // time warp on a lost wave or continue on a finished map.
            if (StackDisplayPanel.Count > 0)
            {
                int endIndex = StackDisplayPanel.Count - 1;

                if (StackDisplayPanel[endIndex] == LoseWavePanelView) {
                    LoseWavePanelView.OnTimeWarpButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == LoseElementWavePanelView) {
                    LoseElementWavePanelView.OnBtnSelectMapClick();
                }
                else if (StackDisplayPanel[endIndex] == TowerInfoView)
                {
                    TowerInfoView.OnCloseButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == SalesmanPanelView)
                {
                    SalesmanPanelView.OnRejectButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == BonusmanPanelView)
                {
                    BonusmanPanelView.OnRejectButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == TowerGachaPanelView)
                {
                    TowerGachaPanelView.OnCloseButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == FinishMapPanelView)
                {
                    FinishMapPanelView.OnContinueButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == FinishElementMapPanelView) {
                    FinishElementMapPanelView.OnBtnSelectMapClick();
                } 
                else if (StackDisplayPanel[endIndex] == ServerLoadingPanelView || 
                         StackDisplayPanel[endIndex] == FBSaveFoundPanelView ||
                         StackDisplayPanel[endIndex] == SkillDamagePanelView ||
                         StackDisplayPanel[endIndex] == ChooseSkillPanelView ||
                         StackDisplayPanel[endIndex] == ElementEffectPanelView)
                {
                    // Do nothing
                }
                else if (StackDisplayPanel[endIndex] == YesNoAlertPanelView)
                {
                    // Back counts as choosing "No" in a yes/no alert.
                    YesNoAlertPanelView.OnBtnNoClick();
                }
                else if (StackDisplayPanel[endIndex] == FBLoginSuccessPanelView) {
                    FBLoginSuccessPanelView.OnBtnOKClick();
                }
                else if (StackDisplayPanel[endIndex] == FBRestoreSavePanelView) {
                    FBRestoreSavePanelView.OnBtnNoClick();
                }
                else if (StackDisplayPanel[endIndex] == SalesmanBundlePanelView)
                {
                    SalesmanBundlePanelView.OnRejectButtonClick();
                }
                else if (IsMenuMode)
                {
                    // In menu mode the four main menu tabs close the whole menu instead of just
                    // the tab, and any other top panel not matched above closes normally; because
                    // this check comes first, the earn panels below are only reached outside menu
                    // mode.
                    if (StackDisplayPanel[endIndex] != EnemyCollectionPanelView && StackDisplayPanel[endIndex] != PlayerSkillPanelView
                        && StackDisplayPanel[endIndex] != StorePanelView && StackDisplayPanel[endIndex] != TowerCollectionPanelView) {
                    
                        StackDisplayPanel[endIndex].OnCloseButtonClick();
                    } else {
                        MainMenuView.OnCloseMenuButtonClick();
                    }
                }
                else if (StackDisplayPanel[endIndex] == EarnTowerOverlayView)
                {
                    EarnTowerOverlayView.OnConfirmButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == EarnPanelView)
                {
                    EarnPanelView.OnConfirmButtonClick();
                }
                else if (StackDisplayPanel[endIndex] == SpEventEndPanelView) {
                    // The event-end panel reacts only while its okay button is visible; otherwise
                    // back is ignored.
                    if (SpEventEndPanelView.BtnOkay != null && SpEventEndPanelView.BtnOkay.gameObject.activeSelf) {
                        SpEventEndPanelView.OnBtnOkayClick();   
                    }
                }
                else {
                    // Any other stacked panel closes through its own close handler.
                    StackDisplayPanel[endIndex].OnCloseButtonClick();
                }
            }
            else if (IsEditMode)
            {
                // With no panel on the stack, edit mode is left before the quit prompt is
                // considered.
                MainMenuView.OnCloseEditButtonClick();
            }
            else
            {
                //Show quit game
                QuitGamePanelView.Init();
                // Reached only with an empty stack outside edit mode; Init runs before Show.
                QuitGamePanelView.Show();
            }
        }
		
		static Action<bool> _loadFBInviteTexCallback;
		static Action _loadFBInviteTexErrorCallback;

		#endregion
	}
}
