/*
 * Runs the in-game menu bar. It switches between the HUD, menu, edit and tower setup containers,
 * keeps the coin, power stone and skill button displays in step with UserService.UserData through
 * weak property subscriptions, and moves tutorial steps on when the player opens or closes panels.
 * Init must run first, and it builds the skill buttons before subscribing because the skill
 * handlers loop over SkillButtonList. All container switching goes through ToggleMenuContainer.
 * Entering or leaving edit or tower setup moves the map camera and starts an overlay fade, and the
 * end of a fade-out asks ViewManager to resume the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using Melsatra;
using SQLite;
using SQLite4Unity3d;
using VELTEVEX.Business;
using System;

namespace VELTEVEX.Views
{
    public class MainMenuView : BaseUIView
    {

        /// <summary>
        /// Optional; OnOpenMenuButtonClick plays it only when it is set.
        /// </summary>
        public UIAnimation MenuInAnimation;

        public UserTutorial HenchmanMenuButton;
        public UserTutorial FinishDialog;

        public GameObject Content;
        public GameObject HUDContainer;
        public GameObject MenuContainer;
        public GameObject EditContainer;
        public GameObject TowerSetupContainer;

        public LayoutGroup SkillButtonGird;
        public GameObject SkillButtonPrefab;

        public Image PlayerButtonBackground;
        public Image TowerButtonBackground;
        public Image EnemyButtonBackground;
        public Image StoreButtonBackground;

        public Text PlayerButtonText;
        public Text TowerButtonText;
        public Text EnemyButtonText;
        public Text StoreButtonText;

        /// <summary>
        /// Badges that ToggleHighlight moves. UpdateNewIcon recomputes only TowerNewIcon, and Init
        /// hides the other three.
        /// </summary>
        public GameObject PlayerNewIcon;
        public GameObject TowerNewIcon;
        public GameObject EnemyNewIcon;
        public GameObject StoreNewIcon;


        public CanvasGroup CoinContainer;

        public Text CoinText;

        public CanvasGroup EditOverlay;

        public CanvasGroup TowerSetupOverlay;

        public Text EditModeDescriptionText;

        public CanvasGroup OpenMenuButton;
        public GameObject UpgradePlayerSkillNotice;

        public CanvasGroup OpenEditButton;
        public GameObject UpgradeTowerNotice;


        public CanvasGroup SkillContainer;

        public GameObject PowerStoneContainer;

        public Text PowerStoneText;

        /// <summary>
        /// Rebuilt by UpdatePlayerSkill. It is null until the first call, so the handlers that loop
        /// over it need Init to have run first.
        /// </summary>
        public List<PlayerSkillButtonView> SkillButtonList { get; set; }


        /// <summary>
        /// Holds one of the MenuType strings. It is null before the first ToggleMenuContainer call,
        /// so the switch to HUD in Init is never skipped as a repeat.
        /// </summary>
        public string CurrentMenuType { get; set; }

        public void Init()
        {
            PlayerNewIcon.SetActive(false);
            EnemyNewIcon.SetActive(false);
            StoreNewIcon.SetActive(false);

            ToggleMenuContainer(MenuType.HUD);
            UpdatePlayerSkill();

            // Each subscription goes through AddDisposable and is followed by a direct call to its
            // handler, so the display matches the current value before any change arrives.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData,
                                                            () => UserService.UserData.SelectedPlayerSkill,
                                                            OnSelectedPlayerSkillChanged));
            OnSelectedPlayerSkillChanged();

            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData,
                                                            () => UserService.UserData.ActionType,
                                                            OnGameActionTypeChanged));
            OnGameActionTypeChanged();

            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData,
                                                            () => UserService.UserData.UserCoin,
                                                            OnUserCoinChanged));
            OnUserCoinChanged();

            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData,
                                                            () => UserService.UserData.UserPowerStone,
                                                            OnUserPowerStoneChanged));
            OnUserPowerStoneChanged();

            // Runs after ToggleMenuContainer, so at startup its tutorial gating of CoinContainer
            // overrides the visibility that ToggleMenuContainer set.
            OnTutorialUpdate();

            RefreshLanguage();
        }

        public void OnUserPowerStoneChanged()
        {
            PowerStoneText.text = Converters.ShortenNumberText(UserService.UserData.UserPowerStone);
        }

        /// <summary>
        /// Tears down and rebuilds the skill buttons. Every old button's GameObject is destroyed,
        /// then one button is created for each skill whose PlayerSkillType is Active, in
        /// UserPlayerSkillList order. The selection is cleared last, so it cannot point at a skill
        /// whose button was just replaced.
        /// </summary>
        public void UpdatePlayerSkill()
        {
            if (SkillButtonList != null)
            {
                foreach (var view in SkillButtonList)
                {
                    // Destroy takes effect at the end of the frame, so the old buttons stay in the
                    // grid until then, while the list itself is emptied at once.
                    Destroy(view.gameObject);
                }
                SkillButtonList.Clear();
            }

            SkillButtonList = UserService.UserPlayerSkillList
                                         .Where(x => x.PlayerSkill.PlayerSkillType == PlayerSkillType.Active)
                                         .Select(x => CreatePlayerSkillButtonView(x))
                                         .ToList();

            UserService.SelectUserPlayerSkill(null);
        }

        /// <summary>
        /// SetParent keeps world position and scale by default. localScale is therefore reset to
        /// one after parenting; otherwise the button would keep whatever scale preserved its world
        /// size.
        /// </summary>
        public PlayerSkillButtonView CreatePlayerSkillButtonView(UserPlayerSkill userPlayerSkill)
        {
            var itemObject = GameObject.Instantiate(SkillButtonPrefab);
            itemObject.transform.SetParent(SkillButtonGird.transform);
            itemObject.transform.localScale = Vector3.one;

            var view = itemObject.GetComponent<PlayerSkillButtonView>();
            view.Init(userPlayerSkill);

            return view;

        }

        /// <summary>
        /// Passes the selected skill to every button, and each button shows its highlight only if
        /// it holds that same skill.
        /// </summary>
        public void OnSelectedPlayerSkillChanged()
        {
            foreach (var view in SkillButtonList)
            {
                view.UpdateSkillHighlight(UserService.UserData.SelectedPlayerSkill);
            }
        }

        /// <summary>
        /// Buttons are blocked in every action type except WaveActive. During WaveLose, for
        /// example, each button shows its block overlay and hides its timer text.
        /// </summary>
        public void OnGameActionTypeChanged()
        {
            foreach (var view in SkillButtonList)
            {
                view.UpdateSkillBlock(UserService.UserData.ActionType != GameActionType.WaveActive);
            }
        }


        /// <summary>
        /// The tower upgrade notice is left alone in edit and tower setup modes. The handlers that
        /// leave those modes set it again themselves.
        /// </summary>
        public void OnUserCoinChanged()
        {
            CoinText.text = Converters.ShortenNumberText(UserService.UserData.UserCoin);

            UpgradePlayerSkillNotice.SetActive(UserService.CanUpgradeUnlockedPlayerSkill());

            if (!ViewManager.IsEditMode && !ViewManager.IsTowerSetupMode)
            {
                UpgradeTowerNotice.SetActive(UserService.CanUpgradeAssignedTower());
            }

        }

        /// <summary>
        /// Does nothing if menuType is already current. Both mode flags are computed from the old
        /// and the new type before CurrentMenuType is overwritten, so they are true on entry and on
        /// exit. Going from Edit to HUD, for example, gives isTowerUpgradeMode true, which
        /// refreshes the camera and starts the edit overlay fade-out.
        /// </summary>
        public void ToggleMenuContainer(string menuType)
        {

            if (CurrentMenuType == menuType)
            {
                return;
            }

            var isTowerUpgradeMode = (CurrentMenuType == MenuType.Edit || menuType == MenuType.Edit);
            var isTowerSetupMode = (CurrentMenuType == MenuType.TowerSetup || menuType == MenuType.TowerSetup);

            CurrentMenuType = menuType;

            HUDContainer.SetActive(CurrentMenuType == MenuType.HUD);
            MenuContainer.SetActive(CurrentMenuType == MenuType.Menu);
            EditContainer.SetActive(CurrentMenuType == MenuType.Edit);
            TowerSetupContainer.SetActive(CurrentMenuType == MenuType.TowerSetup);
            // Coins show only in HUD and Edit. OnTutorialUpdate also sets this container according
            // to tutorial progress.
            CoinContainer.gameObject.SetActive(CurrentMenuType == MenuType.HUD || CurrentMenuType == MenuType.Edit);

            if (CurrentMenuType == MenuType.Menu)
            {
                UpdateNewIcon();
            }

            ViewManager.ToggleTopCurrencyView(CurrentMenuType == MenuType.Menu);

            ViewManager.HUDView.UpdateUIContainer();

            // Edit is checked first. A direct switch between Edit and TowerSetup makes both flags
            // true, so only the edit branch runs.
            if (isTowerUpgradeMode)
            {
                ViewManager.MapView.UpdateMapCamera();

                OnEditModeUpdated();

                PowerStoneContainer.gameObject.SetActive(UserService.CanPowerStoneShow());

            }
            else if (isTowerSetupMode)
            {
                ViewManager.MapView.UpdateMapCamera();

                OnTowerSetupModeUpdated();
            }
        }

        public void UpdateNewIcon()
        {
            TowerNewIcon.SetActive(UserService.UserTowerDict.Values.Any(x => x.IsNew == true));
        }

        /// <summary>
        /// Ignored after a lost wave. Otherwise it switches to the menu and then opens the player
        /// skill panel through OnPlayerButtonClick, which also sets the tab highlight.
        /// </summary>
        public void OnOpenMenuButtonClick()
        {
            if (UserService.UserData.ActionType == GameActionType.WaveLose)
            {
                return;
            }

            ToggleMenuContainer(MenuType.Menu);

            if (MenuInAnimation != null)
            {
                MenuInAnimation.Play(null);
            }

            OnPlayerButtonClick();


            // Tutorial steps move on in pairs: the current step is finished, then the next one is
            // started.
            if (UserService.IsTutorialStarted("UpgradeSkillOpenMenu"))
            {
                UserService.CheckFinishTutorial("UpgradeSkillOpenMenu");
                UserService.CheckStartTutorial("UpgradeSkillButton");
            }

        }

        /// <summary>
        /// Ignored after a lost wave. The selected skill is cleared before switching, so no skill
        /// stays armed while editing. The game is paused, and map obstacles drop to half alpha
        /// until a close handler restores 1.
        /// </summary>
        public void OnOpenEditButtonClick()
        {
            if (UserService.UserData.ActionType == GameActionType.WaveLose)
            {
                return;
            }

            SoundManager.PlayButtonGeneral();


            UserService.SelectUserPlayerSkill(null);
            ToggleMenuContainer(MenuType.Edit);
            UpdateEditModeText();

            ViewManager.PauseGame();
            ViewManager.TowerListView.ShowTowerPopover(true);
            ViewManager.MapView.SetObstacleAlpha(0.5f);

            // At most one of the three wave tutorials moves on, checked in the order Wave1, Wave2,
            // Wave3.
            if (UserService.IsTutorialStarted("Wave1OpenEdit"))
            {
                UserService.CheckFinishTutorial("Wave1OpenEdit");
                UserService.CheckStartTutorial("Wave1SelectTowerSlot");
            }
            else if (UserService.IsTutorialStarted("Wave2OpenEdit"))
            {
                UserService.CheckFinishTutorial("Wave2OpenEdit");
                UserService.CheckStartTutorial("Wave2UpgradeButton");
            }
            else if (UserService.IsTutorialStarted("Wave3OpenEdit"))
            {
                UserService.CheckFinishTutorial("Wave3OpenEdit");
                UserService.CheckStartTutorial("Wave3SelectTowerSlot");
            }

        }

        /// <summary>
        /// Within this view it is called only when edit mode opens, so the text reflects
        /// CanAssignUserTower at that moment until edit mode is opened again.
        /// </summary>
        public void UpdateEditModeText()
        {
            EditModeDescriptionText.text = UserService.CanAssignUserTower() ? UserService.GetUIText("EditModeText2") : UserService.GetUIText("EditModeText3");
        }

        /// <summary>
        /// Returns to the HUD before calling ViewManager.ToggleClose, then moves the close-menu
        /// tutorial step on.
        /// </summary>
        public void OnCloseMenuButtonClick()
        {
            SoundManager.PlayButtonClose();


            ToggleMenuContainer(MenuType.HUD);

            ViewManager.ToggleClose();


            if (UserService.IsTutorialStarted("UpgradeSkillCloseMenu"))
            {
                UserService.CheckFinishTutorial("UpgradeSkillCloseMenu");
                UserService.CheckStartTutorial("UpgradeSkillLikeBubble");

            }

        }

        /// <summary>
        /// All four tab handlers follow one pattern: the sound, the panel Init and the highlight
        /// happen only when ViewManager.ToggleShow returns true for that panel.
        /// </summary>
        public void OnPlayerButtonClick()
        {
            if (ViewManager.ToggleShow(ViewManager.PlayerSkillPanelView))
            {
                SoundManager.PlayButtonGeneral();
                ViewManager.PlayerSkillPanelView.Init();
                ToggleHighlight(PlayerButtonBackground);
            }
        }

        public void OnTowerButtonClick()
        {
            if (ViewManager.ToggleShow(ViewManager.TowerCollectionPanelView))
            {
                SoundManager.PlayButtonGeneral();
                ViewManager.TowerCollectionPanelView.Init();
                ToggleHighlight(TowerButtonBackground);
            }
        }

        public void OnEnemyButtonClick()
        {
            if (ViewManager.ToggleShow(ViewManager.EnemyCollectionPanelView))
            {
                SoundManager.PlayButtonGeneral();
                ViewManager.EnemyCollectionPanelView.Init();
                ToggleHighlight(EnemyButtonBackground);
            }
        }

        public void OnStoreButtonClick()
        {
            if (ViewManager.ToggleShow(ViewManager.StorePanelView))
            {
                SoundManager.PlayButtonGeneral();
                ViewManager.StorePanelView.Init();
                ToggleHighlight(StoreButtonBackground);
            }
        }

        /// <summary>
        /// Marks the given background as pressed. It gets the down sprite, and its label and
        /// new-icon badge move 4 units lower (text y from 42 to 38, badge y from 74 to 70). The
        /// other three get the up sprite and the raised positions. Passing an image that is none of
        /// the four sets all four to up.
        /// </summary>
        public void ToggleHighlight(Image background)
        {
            PlayerButtonBackground.sprite = ViewManager.UIAtlas.GetSprite("button_menu_" + (background == PlayerButtonBackground ? "down" : "up"));
            TowerButtonBackground.sprite = ViewManager.UIAtlas.GetSprite("button_menu_" + (background == TowerButtonBackground ? "down" : "up"));
            EnemyButtonBackground.sprite = ViewManager.UIAtlas.GetSprite("button_menu_" + (background == EnemyButtonBackground ? "down" : "up"));
            StoreButtonBackground.sprite = ViewManager.UIAtlas.GetSprite("button_menu_" + (background == StoreButtonBackground ? "down" : "up"));

            PlayerButtonText.transform.localPosition = new Vector3(0, background == PlayerButtonBackground ? 38 : 42, 0);
            TowerButtonText.transform.localPosition = new Vector3(0, background == TowerButtonBackground ? 38 : 42, 0);
            EnemyButtonText.transform.localPosition = new Vector3(0, background == EnemyButtonBackground ? 38 : 42, 0);
            StoreButtonText.transform.localPosition = new Vector3(0, background == StoreButtonBackground ? 38 : 42, 0);

            PlayerNewIcon.transform.localPosition = new Vector3(67, background == PlayerButtonBackground ? 70 : 74, 0);
            TowerNewIcon.transform.localPosition = new Vector3(67, background == TowerButtonBackground ? 70 : 74, 0);
            EnemyNewIcon.transform.localPosition = new Vector3(67, background == EnemyButtonBackground ? 70 : 74, 0);
            StoreNewIcon.transform.localPosition = new Vector3(67, background == StoreButtonBackground ? 70 : 74, 0);
        }


        /// <summary>
        /// Undoes OnOpenEditButtonClick. It closes the tower info panel, returns to the HUD, hides
        /// the tower popovers, restores obstacle alpha, and refreshes the upgrade notice that
        /// OnUserCoinChanged skipped during edit mode. Resume is requested later, when the edit
        /// overlay fade-out ends.
        /// </summary>
        public void OnCloseEditButtonClick()
        {
            SoundManager.PlayButtonClose();

            ViewManager.CloseTowerInfoPanel();
            ToggleMenuContainer(MenuType.HUD);
            ViewManager.TowerListView.ShowTowerPopover(false);
            ViewManager.TowerListView.RefreshTowerBuff();
            ViewManager.MapView.SetObstacleAlpha(1f);

            UpgradeTowerNotice.SetActive(UserService.CanUpgradeAssignedTower());

            if (UserService.IsTutorialStarted("Wave1CloseEdit"))
            {
                UserService.CheckFinishTutorial("Wave1CloseEdit");
                UserService.CheckStartTutorial("Wave1LikeBubble");
            }
            else if (UserService.IsTutorialStarted("Wave2CloseEdit"))
            {
                UserService.CheckFinishTutorial("Wave2CloseEdit");
                UserService.CheckStartTutorial("Wave2LikeBubble");
            }
            else if (UserService.IsTutorialStarted("Wave3CloseEdit"))
            {
                UserService.CheckFinishTutorial("Wave3CloseEdit");
                UserService.CheckStartTutorial("Wave3LikeBubble");
            }
        }

        /// <summary>
        /// Called from ToggleMenuContainer on entering and leaving Edit. The alpha is set to its
        /// start value before each fade, so every fade runs the full 0.2 seconds. SetUpdate(true)
        /// makes the fade use unscaled time, so it still plays when Time.timeScale is zero.
        /// CheckResumeGame is requested only after the fade-out has finished.
        /// </summary>
        public void OnEditModeUpdated()
        {
            if (ViewManager.IsEditMode)
            {
                EditOverlay.alpha = 0;
                EditOverlay.DOFade(1f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
            }
            else
            {
                EditOverlay.alpha = 1f;
                EditOverlay.DOFade(0f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
                {
                    ViewManager.CheckResumeGame();
                });
            }
        }

        /// <summary>
        /// Standby enemy views are despawned before the switch. Then the game pauses and the map
        /// gets the same popovers and obstacle alpha as in edit mode.
        /// </summary>
        public void EnterTowerSetupMode()
        {
            ViewManager.MapView.DespawnStandbyEnemyView();
            ViewManager.MapView.DespawnStaticStandbyEnemyView();
            ToggleMenuContainer(MenuType.TowerSetup);

            ViewManager.PauseGame();
            ViewManager.TowerListView.ShowTowerPopover(true);
            ViewManager.MapView.SetObstacleAlpha(0.5f);

        }

        /// <summary>
        /// Leaves tower setup the way OnCloseEditButtonClick leaves edit mode, then sets the game
        /// action to WaveActive as the last step.
        /// </summary>
        public void OnTowerSetupConfirmButtonClick()
        {
            SoundManager.PlayButtonClose();

            ToggleMenuContainer(MenuType.HUD);
            ViewManager.TowerListView.ShowTowerPopover(false);
            ViewManager.TowerListView.RefreshTowerBuff();
            ViewManager.MapView.SetObstacleAlpha(1f);

            UpgradeTowerNotice.SetActive(UserService.CanUpgradeAssignedTower());

            UserService.UpdateGameAction(GameActionType.WaveActive);



        }

        /// <summary>
        /// Uses the same fade pattern as OnEditModeUpdated. After the fade-out it also calls
        /// Resources.UnloadUnusedAssets before requesting resume.
        /// </summary>
        public void OnTowerSetupModeUpdated()
        {
            if (ViewManager.IsTowerSetupMode)
            {
                TowerSetupOverlay.alpha = 0;
                TowerSetupOverlay.DOFade(1f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
            }
            else
            {
                TowerSetupOverlay.alpha = 1f;
                TowerSetupOverlay.DOFade(0f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
                {
                    Resources.UnloadUnusedAssets();
                    ViewManager.CheckResumeGame();
                });
            }
        }

        /// <summary>
        /// Shows or hides controls by tutorial progress. The edit button appears during any of the
        /// three OpenEdit steps or once Wave3LikeBubble is finished; the menu button appears only
        /// after Wave3LikeBubble, skills after Wave2SkillBubble, and coins after Wave1LikeBubble.
        /// Hidden controls get alpha 0, so the next reveal fades in from 0 over 0.2 seconds. A
        /// control that is already visible keeps alpha 1, and its fade changes nothing.
        /// </summary>
        public void OnTutorialUpdate()
        {
            if (UserService.IsTutorialFinished("Wave3LikeBubble")
                || UserService.IsTutorialStarted("Wave1OpenEdit")
                || UserService.IsTutorialStarted("Wave2OpenEdit")
                || UserService.IsTutorialStarted("Wave3OpenEdit"))
            {
                OpenEditButton.gameObject.SetActive(true);
                OpenEditButton.DOFade(1f, 0.2f).SetUpdate(true);
            }
            else
            {
                OpenEditButton.alpha = 0f;
                OpenEditButton.gameObject.SetActive(false);
            }

            if (UserService.IsTutorialFinished("Wave3LikeBubble"))
            {
                OpenMenuButton.gameObject.SetActive(true);
                OpenMenuButton.DOFade(1f, 0.2f).SetUpdate(true);
            }
            else
            {
                OpenMenuButton.alpha = 0f;
                OpenMenuButton.gameObject.SetActive(false);
            }

            if (UserService.IsTutorialFinished("Wave2SkillBubble"))
            {
                SkillContainer.gameObject.SetActive(true);
                SkillContainer.DOFade(1f, 0.2f).SetUpdate(true);
            }
            else
            {
                SkillContainer.alpha = 0f;
                SkillContainer.gameObject.SetActive(false);
            }

            if (UserService.IsTutorialFinished("Wave1LikeBubble"))
            {
                CoinContainer.gameObject.SetActive(true);
                CoinContainer.DOFade(1f, 0.2f).SetUpdate(true);
            }
            else
            {
                CoinContainer.alpha = 0f;
                CoinContainer.gameObject.SetActive(false);
            }


        }

    }
}
