/*
 * Runs the pause-menu settings panel. Init reads the saved music and sound volumes from
 * PlayerPrefs and passes them through the volume update methods, so SoundManager, PlayerPrefs and
 * the on/off icons agree. It also hides the cloud save, restore and language controls, and shows
 * the debug controls only when the application details enable cheats. Button handlers toggle each
 * volume between 0 and 1, switch the language and repaint the language buttons, or open other
 * panels through ViewManager. The debug handlers that change levels, currency or wave flags call
 * UserService.MarkUsedCheat first, then save through the DAO classes.
 */
using System.Linq;
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Models;
using VELTEVEX.Services;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VELTEVEX.Views
{
    public class SettingPanelView : BasePausePanelView
    {
        /// <summary>
        /// Backing field for the SocialService property, which resolves the service from SC on
        /// first access and reuses it afterwards; only the leaderboard handler reads it.
        /// </summary>
        SocialService _SocialService;
        SocialService SocialService
        {
            get
            {
                if (_SocialService == null)
                {
                    _SocialService = SC.Resolve<SocialService>();
                }
                return _SocialService;
            }
        }
        public Text MusicText;
        public Text SoundText;
        public GameObject MusicOn;
        public GameObject MusicOff;
        public GameObject SoundOn;
        public GameObject SoundOff;
        public Button CloudSaveButton;
        public Button RestoreButton;
        public GameObject LanguageContainer;
        public Image ENBackground;
        public Image ZHTWBackground;
        public Image ZHCNBackground;
        public Image FRBackground;
        public Image PTBRBackground;
        public Image JPBackground;
        public Image KRBackground;
        public Text ENText;
        public Text ZHTWText;
        public Text ZHCNText;
        public Text FRText;
        public Text PTBRText;
        public Text JPText;
        public Text KRText;

        public Text FBStateText;

        [Header("Cheat")]
        public Button UnlockAllButton;
        public Button TowerLevelUpButton;
        public Button GachaLevelUpButton;
        public Button EarnCoinButton;
        public Button EarnGemButton;
        public Button EarnOrbButton;
        public Button ResetCurrencyButton;
        public Button ToggleHUDCheatButton;
        public Text ToggleHUDCheatText;
        public Button ForceBonusmanButton;
        public Text ForceBonusmanText;
        public Button ForceSalesmanButton;
        public Text ForceSalesmanText;
        public Text ForceSalesmanBundleText;
        public Text ForceKnomesText;
        public Button CheatIAPButton;
        public Text CheatIAPText;
        public Button ResetButton;
        public Text ResetText;

        public GameObject[] CheatObjects;

        /// <summary>
        /// Each volume is handled as on/off. The icons and buttons react only to exactly 0 or 1, so
        /// any other value loaded from PlayerPrefs shows neither icon and is left unchanged by its
        /// button.
        /// </summary>
        private float _musicVolume;
        private float _soundVolume;

        /// <summary>
        /// Counts taps on the reset button since the last Init. The first tap only arms the reset;
        /// the next tap resets the game.
        /// </summary>
        private int _resetCount;

        public void Init()
        {
            // Disarms the two-tap reset on every Init, so a tap made during an earlier opening of
            // the panel does not count toward the second tap.
            _resetCount = 0;
            ResetText.text = "Reset Game!";
            // PlayerPrefs.GetFloat returns 0 for a key that was never written, so on a first run
            // both music and sound start off.
            _musicVolume = PlayerPrefs.GetFloat("music_volume");
            _soundVolume = PlayerPrefs.GetFloat("sound_volume");
            // The update methods save the values back, push them to SoundManager and set the icons
            // and labels, so the loaded state takes effect at once.
            UpdateMusicVolume();
            UpdateSoundVolume();
            InvokeCommitDatabase();

            // The cloud save, restore and language containers always start hidden. The language
            // list reopens only through OnLanguageButtonClick.
            CloudSaveButton.gameObject.SetActive(false);
            RestoreButton.gameObject.SetActive(false);
            LanguageContainer.SetActive(false);
            // Every debug control uses the same EnableCheat flag. The refresh calls placed between
            // them build the labels whether or not the buttons end up visible.
            UnlockAllButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            TowerLevelUpButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            GachaLevelUpButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            EarnCoinButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            EarnGemButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            EarnOrbButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            ToggleHUDCheatButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            RefreshToggleHUDCheatText();
            ForceBonusmanButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            ForceSalesmanButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            RefreshForceButtonText();
            CheatIAPButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            RefreshCheatIAPText();
            ResetCurrencyButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            ResetButton.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            // CheatObjects holds any further debug objects assigned in the editor, switched by the
            // same flag as the buttons above.
            foreach (GameObject go in CheatObjects)
            {
                go.gameObject.SetActive(VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
            }
            // Runs last so the music, sound and Facebook status labels are built from the volumes
            // loaded above.
            RefreshLanguage();
        }

        /// <summary>
        /// Saves the music value, applies it to SoundManager and shows the On icon for 1 or the Off
        /// icon for 0. Every change to _musicVolume goes through here so the three stay in step.
        /// </summary>
        public void UpdateMusicVolume()
        {
            PlayerPrefs.SetFloat("music_volume", _musicVolume);
            SoundManager.MusicVolume = _musicVolume;
            MusicOn.SetActive(_musicVolume == 1);
            MusicOff.SetActive(_musicVolume == 0);
            UpdateMusicText();
        }

        public void UpdateMusicText()
        {
            // Joins localised strings, for example the music label text, ":" and the on text when
            // _musicVolume is exactly 1. Every other value, 0 included, shows the off text.
            MusicText.text = UserService.GetUIText("MusicText") + ":" + (_musicVolume == 1 ? UserService.GetUIText("OnText") : UserService.GetUIText("OffText"));
        }

        public void UpdateSoundVolume()
        {
            PlayerPrefs.SetFloat("sound_volume", _soundVolume);
            SoundManager.SoundVolume = _soundVolume;
            SoundOn.SetActive(_soundVolume == 1);
            SoundOff.SetActive(_soundVolume == 0);
            UpdateSoundText();
        }

        public void UpdateSoundText()
        {
            SoundText.text = UserService.GetUIText("SoundText") + ":" + (_soundVolume == 1 ? UserService.GetUIText("OnText") : UserService.GetUIText("OffText"));
        }

        /// <summary>
        /// Picks the connected or not-connected localised label from FacebookService.IsLoggedIn. It
        /// is rerun by RefreshLanguage and after a logout.
        /// </summary>
        public void UpdateFBConnectText()
        {
            if (FacebookService.IsLoggedIn)
            {
                FBStateText.text = UserService.GetUIText("ConnectedText");
            }
            else
            {
                FBStateText.text = UserService.GetUIText("NotConnectedText");
            }
        }

        /// <summary>
        /// Flips 0 to 1 and 1 to 0; any other value is left unchanged. UpdateMusicVolume still
        /// runs, so the value is saved and applied either way.
        /// </summary>
        public void OnMusicButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            if (_musicVolume == 0f)
            {
                _musicVolume = 1f;
            }
            else if (_musicVolume == 1f)
            {
                _musicVolume = 0f;
            }
            UpdateMusicVolume();
        }

        /// <summary>
        /// Same toggle rule as the music button, applied to _soundVolume through UpdateSoundVolume.
        /// </summary>
        public void OnSoundButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            if (_soundVolume == 0f)
            {
                _soundVolume = 1f;
            }
            else if (_soundVolume == 1f)
            {
                _soundVolume = 0f;
            }
            UpdateSoundVolume();
        }

        /// <summary>
        /// SocialService.Init runs on every click. On success, the current score is submitted
        /// before the leaderboard opens; on failure, a localised login-failure alert is shown
        /// instead.
        /// </summary>
        public void OnLeaderboardButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            SocialService.Init((success) =>
            {
                if (success)
                {
                    UserService.SubmitLeaderboardScore();
                    SocialService.ShowLeaderBoard();
                }
                else
                {
                    ViewManager.AlertPanelView.Show();
                    ViewManager.AlertPanelView.Init(UserService.GetUIText("GameCenterLoginFailText"));
                }
            });
        }

        public void OnServerMailButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.ServerMailPanelView.Show();
            ViewManager.ServerMailPanelView.Init();
        }

        public void OnRateUsButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Common.GoToStorePage();
        }

        public void OnMoreGameButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.MoreGamePanelView.Init();
            ViewManager.MoreGamePanelView.Show();
        }

        public void OnFollowUsButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenFacebookLink();
        }

        public void OnMelsatraButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UnityEngine.Application.OpenURL("http://www.gamestudio.example");
        }

        public void OnCloudSaveButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.CloudActionPanelView.Init(false);
            ViewManager.CloudActionPanelView.Show();
        }

        /// <summary>
        /// Restore reports a single success flag, which the callback maps to the localised success
        /// or failure alert.
        /// </summary>
        public void OnRestoreButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            (SC.Resolve<IAPService>() as IAPService).Restore((success) =>
            {
                if (success)
                {
                    ViewManager.AlertPanelView.Show();
                    ViewManager.AlertPanelView.Init(UserService.GetUIText("RestoreSuccessText"));
                }
                else
                {
                    ViewManager.AlertPanelView.Show();
                    ViewManager.AlertPanelView.Init(UserService.GetUIText("RestoreFailText"));
                }
            });
        }

        public void OnCreditsButtonClick()
        {
            SoundManager.PlayButtonGeneral();

        }

        public void OnMailButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Application.OpenURL(Common.GetMailMessage());
        }

        /// <summary>
        /// Shows the language list and repaints it right away, so the current language is already
        /// marked when the list appears.
        /// </summary>
        public void OnLanguageButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            LanguageContainer.SetActive(true);
            UpdateLanguageBackground();
        }

        public void OnLanguageCloseButtonClick()
        {
            SoundManager.PlayButtonClose();
            LanguageContainer.SetActive(false);
        }

        /// <summary>
        /// Each language handler stores a code through UserService.SetLanguage, repaints the list,
        /// then has ViewManager refresh texts. The code strings here must match the ones compared
        /// in UpdateLanguageBackground.
        /// </summary>
        public void OnENButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("EN");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        public void OnZHTWButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("zhTW");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        public void OnZHCNButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("zhCN");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        public void OnFRButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("FR");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        public void OnPTBRButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("PTBR");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        public void OnKRButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("KR");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        public void OnJPButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage("JP");
            UpdateLanguageBackground();
            ViewManager.RefreshLanguage();
        }

        /// <summary>
        /// Gives the button of the current language the blue sprite and blue outline, and all
        /// others green. CurrentLanguage is compared by exact string, so a code outside these seven
        /// leaves every button green.
        /// </summary>
        public void UpdateLanguageBackground()
        {
            ENBackground.sprite = UserService.CurrentLanguage == "EN" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            ZHTWBackground.sprite = UserService.CurrentLanguage == "zhTW" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            ZHCNBackground.sprite = UserService.CurrentLanguage == "zhCN" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            FRBackground.sprite = UserService.CurrentLanguage == "FR" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            PTBRBackground.sprite = UserService.CurrentLanguage == "PTBR" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            JPBackground.sprite = UserService.CurrentLanguage == "JP" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            KRBackground.sprite = UserService.CurrentLanguage == "KR" ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_green");
            // Each language text must carry an Outline component, because its colour is set
            // directly on the result of GetComponent.
            ENText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "EN" ? GameColor.BlueOutline : GameColor.GreenOutline;
            ZHTWText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "zhTW" ? GameColor.BlueOutline : GameColor.GreenOutline;
            ZHCNText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "zhCN" ? GameColor.BlueOutline : GameColor.GreenOutline;
            FRText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "FR" ? GameColor.BlueOutline : GameColor.GreenOutline;
            PTBRText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "PTBR" ? GameColor.BlueOutline : GameColor.GreenOutline;
            JPText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "JP" ? GameColor.BlueOutline : GameColor.GreenOutline;
            KRText.GetComponent<Outline>().effectColor = UserService.CurrentLanguage == "KR" ? GameColor.BlueOutline : GameColor.GreenOutline;
        }

        /// <summary>
        /// When logged out, closes this panel before ViewManager shows the login flow. When logged
        /// in, logs out and relabels the status in the callback whatever the logout result.
        /// </summary>
        public void OnFBConnectClick()
        {
            if (!FacebookService.IsLoggedIn)
            {
                Close();
                ViewManager.ShowFBLogin();
            }
            else
            {
                FacebookService.Logout((logouted) =>
                {
                    UpdateFBConnectText();
                });
            }
        }

        /// <summary>
        /// Sets every tower's gacha level to 1, saves it and updates its gacha info, then unlocks
        /// every enemy, clears its new flag and saves it.
        /// </summary>
        public void OnUnlockAllButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            foreach (UserTower userTower in UserService.UserTowerDict.Values)
            {
                userTower.GachaLevel = 1;
                UserTowerDao.Save(userTower);
                UserService.UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel);
            }
            foreach (UserEnemy userEnemy in UserService.UserEnemyDict.Values)
            {
                userEnemy.IsUnlocked = true;
                userEnemy.IsNew = false;
                UserEnemyDao.Save(userEnemy);
            }
        }

        /// <summary>
        /// Raises each tower's level by 20, capped at the highest level that TowerUpgradeList lists
        /// for the tower's growth type. Once a tower reaches that cap, towers that use power stones
        /// gain extra levels toward GetPowerStoneMaxLevel, also 20 at a time.
        /// </summary>
        public void OnTowerLevelUpButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            foreach (UserTower userTower in UserService.UserTowerDict.Values)
            {
                // Max throws on an empty sequence, so every growth type used by a tower needs at
                // least one entry in TowerUpgradeList.
                int maxLevel = (from item in UserService.TowerUpgradeList
                                where item.GrowthType == userTower.Tower.GrowthType
                                select item.Level).Max();
                // Example: with a cap of 50, level 10 becomes 30. Level 35 would reach 55, which
                // is not below 50, so it is set to 50 and the power-stone branch runs.
                if (userTower.Level + 20 < maxLevel)
                {
                    userTower.Level += 20;
                }
                else
                {
                    userTower.Level = maxLevel;
                    // Towers flagged IgnorePowerStone, or whose TotalLevel is already at the
                    // power-stone maximum, keep their extra level.
                    if (!userTower.Tower.IgnorePowerStone && userTower.TotalLevel < UserService.GetPowerStoneMaxLevel())
                    {
                        if (userTower.TotalLevel + 20 < UserService.GetPowerStoneMaxLevel())
                        {
                            userTower.ExtraLevel += 20;
                        }
                        else
                        {
                            // The last step sets ExtraLevel to the power-stone maximum minus the
                            // upgrade cap. For example, a maximum of 120 and a cap of 100 give
                            // ExtraLevel 20.
                            userTower.ExtraLevel = UserService.GetPowerStoneMaxLevel() - maxLevel;
                        }
                    }
                }
                // Every tower is saved and its upgrade info refreshed, including towers that were
                // already at both caps.
                UserTowerDao.Save(userTower);
                UserService.UpdateTowerUpgradeInfo(userTower, userTower.Level);
            }
        }

        public void OnGachaLevelUpButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            foreach (UserTower userTower in UserService.UserTowerDict.Values)
            {
                // Only towers below gacha level 9 advance, one level per click. The info update
                // receives the new level before the field is incremented, and the tower's piece
                // count goes back to 0.
                if (userTower.GachaLevel < 9)
                {
                    UserService.UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel + 1);
                    userTower.GachaLevel += 1;
                    userTower.PieceCount = 0;
                    UserTowerDao.Save(userTower);
                }
            }
        }

        public void OnEarnCoinButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            // The literal is outside int range, so EarnCoin must accept a 64-bit amount.
            UserService.EarnCoin(10000000000);
        }

        public void OnEarnGemButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            UserService.EarnGem(10000);
        }

        public void OnEarnOrbButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            UserService.EarnOrb(10000);
        }

        public void OnEarnPowerStoneButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            UserService.EarnPowerStone(10000);
        }

        /// <summary>
        /// Zeroes the coin, gem and orb balances and then every achievement amount, saving each
        /// record. Power stones are not touched here.
        /// </summary>
        public void OnResetCurrencyButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.MarkUsedCheat();
            UserService.UserData.UserCoin = 0;
            UserService.UserData.UserGem = 0;
            UserService.UserData.UserOrb = 0;
            UserDataDao.Save(UserService.UserData);

            foreach (UserAchievement userAchievement in UserService.UserAchievementList)
            {
                userAchievement.Amount = 0;
                UserAchievementDao.Save(userAchievement);
            }
        }

        /// <summary>
        /// The wave-progress button's visibility is the single source for this toggle. All three
        /// HUD debug buttons take its inverse, and the label reads the same button.
        /// </summary>
        public void OnToggleHUDCheatButtonClick()
        {
            UserService.MarkUsedCheat();
            bool active = ViewManager.HUDView.WaveProgressButton.gameObject.activeSelf;
            ViewManager.HUDView.WaveProgressButton.gameObject.SetActive(!active);
            ViewManager.HUDView.LoseWaveButton.gameObject.SetActive(!active);
            ViewManager.HUDView.CompleteWaveButton.gameObject.SetActive(!active);
            RefreshToggleHUDCheatText();
        }

        public void RefreshToggleHUDCheatText()
        {
            bool active = ViewManager.HUDView.WaveProgressButton.gameObject.activeSelf;
            ToggleHUDCheatText.text = "HUD Cheat Button: " + (active ? "on" : "off");
        }

        /// <summary>
        /// Each force toggle flips one UserService flag and then rebuilds all four force labels at
        /// once.
        /// </summary>
        public void OnForceBonusmanButtonClick()
        {
            UserService.MarkUsedCheat();
            UserService.ToggleForceBonusmanNextWave();
            RefreshForceButtonText();
        }

        public void OnForceSalesmanButtonClick()
        {
            UserService.MarkUsedCheat();
            UserService.ToggleForceSalesmanNextWave();
            RefreshForceButtonText();
        }

        public void OnForceSalesmanBundleButtonClick()
        {
            UserService.MarkUsedCheat();
            UserService.ToggleForceSalesmanBundleNextWave();
            RefreshForceButtonText();
        }

        /// <summary>
        /// Builds all four labels from the current UserService flags, so any of the toggle
        /// handlers, and Init, can call it.
        /// </summary>
        public void RefreshForceButtonText()
        {
            ForceBonusmanText.text = UserService.CheatForceBonusman ? "Force Bonusman: on" : "Force Bonusman: off";
            ForceSalesmanText.text = UserService.CheatForceSalesman ? "Force Salesman: on" : "Force Salesman: off";
            ForceKnomesText.text = UserService.CheatForceKnomes ? "Force Knomes: on" : "Force Knomes: off";
            ForceSalesmanBundleText.text = UserService.CheatForceSalemanBundle ? "Force Salesman Bundle: on" : "Force Salesman Bundle: off";
        }

        /// <summary>
        /// Flips UserService.CheatBuyIAP and rebuilds its label to match.
        /// </summary>
        public void OnCheatIAPButtonClick()
        {
            UserService.MarkUsedCheat();
            UserService.ToggleCheatBuyIAP();
            RefreshCheatIAPText();
        }

        public void RefreshCheatIAPText()
        {
            CheatIAPText.text = UserService.CheatBuyIAP ? "Cheat buy IAP: on" : "Cheat buy IAP: off";
        }

        /// <summary>
        /// Two-tap reset. The first tap arms it and relabels the button; any later tap before the
        /// next Init resets the game.
        /// </summary>
        public void OnResetButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            if (_resetCount == 0)
            {
                _resetCount++;
                ResetText.text = "Tap again to Reset!";
            }
            else
            {
                // GameObject.Find matches active objects by name, so an active object named
                // ProjectRoot with a ProjectRoot component must exist at this point.
                GameObject.Find("ProjectRoot").GetComponent<ProjectRoot>().ResetGame();
            }
        }

        public void OnCheatRestoreStone()
        {
            UserService.RestoreObstacle();
        }

        /// <summary>
        /// Shows the rating panel. Its callback opens the thank-you panel only when the five-star
        /// choice was not picked.
        /// </summary>
        public void OnCheatRateUs()
        {
            ViewManager.RateUsPanelView.Show();
            ViewManager.RateUsPanelView.Init((clickFiveStar) =>
            {
                if (!clickFiveStar)
                {
                    ViewManager.ThankForRatingPanelView.Show();
                    ViewManager.ThankForRatingPanelView.Init();
                }
            });
        }

        public void OnCheatFacebookLogin()
        {
            Debug.Log("fuck you OnCheatFacebookLogin");
            FacebookService.Login((loggedIn) => { });
        }

        public void OnCheatFacebookLogout()
        {
            Debug.Log("fuck you OnCheatFacebookLogout");
            FacebookService.Logout((loggedOut) => { });
        }

        public void OnCheatFBShare()
        {
            Debug.Log("fuck you OnCheatFBShare");
            ViewManager.FBSharePanelView.Show();
            ViewManager.FBSharePanelView.Init();
        }

        public void OnCheatFacebookInvite()
        {
            Debug.Log("fuck you OnCheatFacebookInvite");
            FacebookService.InviteFriend(UserService.GetUIText("FbInviteFriendsTitle"), UserService.GetUIText("FbInviteFriendsTitle"), (success) => { });
        }

        /// <summary>
        /// Clears the invite state in FacebookService, zeroes the stored invite reward count and
        /// saves the user data.
        /// </summary>
        public void OnCheatResetInviteCount()
        {
            FacebookService.ResetInvite();
            UserService.UserData.InviteRewardCount = 0;
            UserDataDao.Save(UserService.UserData);
        }

        public void OnCheatAddExtraInviteCount()
        {
            FacebookService.CheatAddInviteExtraCount();
        }

        public void OnForceKnomesButtonClick()
        {
            UserService.MarkUsedCheat();
            UserService.ToggleForceKnomesNextWave();
            RefreshForceButtonText();
        }

        /// <summary>
        /// When logged in, saves through FacebookService directly. Otherwise it logs in first and
        /// saves only if the login succeeds. Results go only to the debug log.
        /// </summary>
        public void OnCheatFacebookSave()
        {
            if (FacebookService.IsLoggedIn)
            {
                FacebookService.SaveData((success) =>
                {
                    Debug.Log("cheat facebook save success:" + success);
                });
            }
            else
            {
                FacebookService.Login((loginSuccess) =>
                {
                    if (loginSuccess)
                    {
                        FacebookService.SaveData((success) =>
                        {
                            Debug.Log("cheat facebook save success:" + success);
                        });
                    }
                    else
                    {
                        Debug.Log("cheat facebook save login success:" + loginSuccess);
                    }
                });
            }
        }

        public void OnCheatFacebookRestore()
        {
            Close();
            ViewManager.ShowFBLogin();
        }

        /// <summary>
        /// Moves to the next starter bundle and reassigns it on the HUD. The bundle button is shown
        /// only when the HUD found a bundle, and it is never hidden here.
        /// </summary>
        public void OnCheatNextStarterBundle()
        {
            UserService.MarkUsedCheat();
            UserService.CheatNextStarterBundle();
            ViewManager.HUDView.AssignStarterBundle();
            if (ViewManager.HUDView.UserStoreProductBundle != null)
            {
                ViewManager.HUDView.BundleButton.gameObject.SetActive(true);
            }
        }

        public void OnCheatForceSubmitScore()
        {
            FacebookService.SubmitScore(1, 1000000, (success) => { });
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Rebuilds this panel's music, sound and Facebook labels before the base refresh runs.
        /// </summary>
        public override void RefreshLanguage()
        {
            UpdateMusicText();
            UpdateSoundText();
            UpdateFBConnectText();
            base.RefreshLanguage();
        }
    }
}
