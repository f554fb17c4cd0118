/*
 * Drives the tower gacha panel, which offers three pulls: an orb pull, a rare orb pull that costs
 * three times as much, and an epic gem pull. Init shows the panel, subscribes to the user's orb
 * and gem values and applies the current state, including whether the rare pull is unlocked and
 * which tutorial step follows. OnGachaAnimation hides the panel while a pull plays and shows it
 * again afterwards. The _isGachaing flag it holds blocks every button and closing until the
 * panel's fade-in has finished. A successful pull sets _gachaed, and closing the panel can then
 * send the player into edit mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VELTEVEX.Views
{
    public class TowerGachaPanelView : BasePausePanelView
    {
        public CanvasGroup PanelContainer;
        public List<ParticleSystem> ParticleAnimationList;
        public Image CloseButton;
        public Image OrbGachaBackground, OrbGachaRareBackground;

        public GameObject OrbGachaRareContainer, OrbGachaRareBlock;
        public Text OrbGachaRareUnlockText;

        public Text OrbGachaCostText, OrbGachaRareCostText, GemGachaEpicCostText;
        public Text OrbText, GemText;

        /// <summary>
        /// Set as soon as a pull animation starts and cleared only when the close button's fade-in
        /// completes, or in Close.
        /// </summary>
        private bool _isGachaing;
        /// <summary>
        /// Records whether any pull succeeded since the last Init. OnCloseButtonClick uses it to
        /// decide whether to open edit mode.
        /// </summary>
        private bool _gachaed;
        private bool _canOrbGacha, _canOrbGachaRare;

        /// <summary>
        /// Passing false builds the panel while keeping it invisible with alpha 0 and its particles
        /// off. It is still activated, so bindings and subscriptions are set up.
        /// </summary>
        public void Init(bool showPanelContainer = true)
        {
            PanelContainer.alpha = (showPanelContainer) ? 1 : 0;
            PanelContainer.gameObject.SetActive(true);
            CloseButton.color = Color.white;
            _gachaed = false;

            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<Business.UserData, long>(UserService.UserData, () => UserService.UserData.UserOrb, OnUserOrbChanged));
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<Business.UserData, long>(UserService.UserData, () => UserService.UserData.UserGem, OnUserGemChanged));

            // Calls both handlers once so the texts and button states are correct before any value
            // changes.
            OnUserOrbChanged();
            OnUserGemChanged();

            GemGachaEpicCostText.text = UserService.GetGeneralConfig("GachaGem").ToString();

            RefreshLanguage();

            int wave = (int)UserService.GetGeneralConfig("OrbGachaRareUnlockWave");
            // The rare pull unlocks once the wave before the configured one has been completed.
            // For example, a config value of 5 checks the completion count of wave 4.
            bool rareUnlocked = UserService.GetUserWave(1, wave - 1).CompleteCount > 0;
            OrbGachaRareContainer.SetActive(rareUnlocked);
            OrbGachaRareBlock.SetActive(!rareUnlocked);
            OrbGachaRareUnlockText.text = string.Format(UserService.GetUIText("UnlockAtWaveText"), wave);

            // Moves an active orb-button tutorial on to its matching gacha step. Only the first
            // matching branch runs.
            if (UserService.IsTutorialStarted("Wave1OrbButton")) {
                UserService.CheckFinishTutorial("Wave1OrbButton");
                UserService.CheckStartTutorial("Wave1Gacha");
            } else if (UserService.IsTutorialStarted("Wave3OrbButton")) {
                UserService.CheckFinishTutorial("Wave3OrbButton");
                UserService.CheckStartTutorial("Wave3Gacha");
            }

            foreach (ParticleSystem particle in ParticleAnimationList) {
                particle.gameObject.SetActive(showPanelContainer);
            }
        }

        public void OnGachaAnimation(bool start)
        {
            // DOTween's SetUpdate(true) makes these 0.2 s fades ignore Time.timeScale, so they
            // still run while the game is paused.
            if (start) {
                _isGachaing = true;

                // The container is deactivated only after its fade-out finishes, so the fade stays
                // visible.
                PanelContainer.DOFade(0, 0.2f).SetUpdate(true).OnComplete(()=>{
                    PanelContainer.gameObject.SetActive(false);
                });
                CloseButton.DOFade(0, 0.2f).SetUpdate(true);

                foreach (ParticleSystem particle in ParticleAnimationList) {
                    particle.gameObject.SetActive(false);
                }
            } else {
                // The container is reactivated first because the fade-out turned it off, and a
                // tween on an inactive object would not be seen.
                PanelContainer.gameObject.SetActive(true);
                PanelContainer.DOFade(1, 0.2f).SetUpdate(true);
                CloseButton.DOFade(1, 0.2f).SetUpdate(true).OnComplete(()=>{
                    _isGachaing = false;
                });

                foreach (ParticleSystem particle in ParticleAnimationList) {
                    particle.gameObject.SetActive(true);
                }
            }
        }
        
        public void OnUserOrbChanged()
        {
            OrbText.text = Converters.ShortenNumberText(UserService.UserData.UserOrb);

            // The rare pull is priced at three times the normal pull. With GachaOrb at 100, the
            // buttons show 100 and 300, and each turns blue only if that amount can be spent.
            int gachaOrb = (int)UserService.GetGeneralConfig("GachaOrb");
            _canOrbGacha = UserService.CanSpendCurrency("Orb", gachaOrb);
            _canOrbGachaRare = UserService.CanSpendCurrency("Orb", gachaOrb * 3);
            
            OrbGachaBackground.sprite = (_canOrbGacha) ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_grey");
            OrbGachaRareBackground.sprite = (_canOrbGachaRare) ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_grey");

            OrbGachaCostText.GetComponent<Outline>().effectColor = (_canOrbGacha) ? GameColor.BlueOutline : GameColor.GreyOutline;
            OrbGachaRareCostText.GetComponent<Outline>().effectColor = (_canOrbGachaRare) ? GameColor.BlueOutline : GameColor.GreyOutline;

            OrbGachaCostText.text = Converters.ShortenNumberText(gachaOrb);
            OrbGachaRareCostText.text = Converters.ShortenNumberText(gachaOrb * 3);
        }

        public void OnUserGemChanged()
        {
            GemText.text = Converters.ShortenNumberText(UserService.UserData.UserGem);
        }

        public void OnOrbGachaButtonClick()
        {
            if (_isGachaing) return;
            SoundManager.PlayButtonGeneral();

            // The flag and tutorial steps are touched only when GachaTowerPiece reports success.
            // Nothing happens on failure.
            if(ViewManager.GachaTowerPiece("OrbGacha", true)) {
                _gachaed = true;
                ViewManager.TowerCollectionPanelView.UpdateTowerCountText();

                if (UserService.IsTutorialStarted("Wave1Gacha")) {
                    UserService.CheckFinishTutorial("Wave1Gacha");
                } else if (UserService.IsTutorialStarted("Wave3Gacha")) {
                    UserService.CheckFinishTutorial("Wave3Gacha");
                }
            }
        }

        public void OnOrbGachaRareButtonClick()
        {
            if (_isGachaing) return;
            SoundManager.PlayButtonGeneral();

            if(ViewManager.GachaTowerPiece("OrbGachaRare", true)) {
                _gachaed = true;
                ViewManager.TowerCollectionPanelView.UpdateTowerCountText();
            }
        }

        public void OnGemGachaEpicButtonClick()
        {
            if (_isGachaing) return;
            SoundManager.PlayButtonGeneral();

            if(ViewManager.GachaTowerPiece("GemGachaEpic", true)) {
                _gachaed = true;
                ViewManager.TowerCollectionPanelView.UpdateTowerCountText();
            } else {
                ViewManager.CurrencyStorePanelView.Show();
                ViewManager.CurrencyStorePanelView.Init("Gem", (int)UserService.GetGeneralConfig("GachaGem"));
            }
        }

        public override void OnCloseButtonClick()
        {
            if (_isGachaing == false) {
                base.OnCloseButtonClick();

                // After at least one successful pull, and when a tower can be assigned, the
                // collection panel is closed if open and edit mode is entered.
                if (_gachaed && UserService.CanAssignUserTower()) {
                    if(ViewManager.TowerCollectionPanelView.gameObject.activeSelf) {
                        ViewManager.TowerCollectionPanelView.Close();
                    }
                    ViewManager.MainMenuView.OnOpenEditButtonClick();
                }
            }
        }

        public override void Close()
        {
            if(ViewManager.TowerCollectionPanelView.gameObject.activeSelf) {
                ViewManager.TowerCollectionPanelView.UpdateGlowDot();
            }
            // Clears the lock so the panel is not left stuck if it is closed before the fade-in
            // callback runs.
            _isGachaing = false;
            base.Close();
        }

        public override void RefreshLanguage()
        {
            base.RefreshLanguage();
        }
    } 
}
