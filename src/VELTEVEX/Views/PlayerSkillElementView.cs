/*
 * Shows one player skill as a list row with its icon, name, level, description, and either an
 * upgrade button or a use button with its cost. Init stores the skill, sets the icon and
 * unlock-wave text, then calls Resubscribe, which hooks the IsUnlocked and Level properties so the
 * row redraws itself. OnLevelChanged is the central redraw and decides which button the row shows.
 * The owning panel calls OnCurrencyChanged on every currency change, and that refreshes only the
 * button that is active. Clicks either spend currency through UserService or, for an unaffordable
 * Gem or PowerStone cost, open the currency store.
 */
using VELTEVEX.Business;
using VELTEVEX.Services;
using Melsatra;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class PlayerSkillElementView : BaseElementView
    {
        public Image SkillIcon;
        public Text SkillNameText;
        public Text SkillLevelText;
        public Text SkillDescriptionText;

        /// <summary>
        /// Upgrade controls for skills that are levelled rather than used; UpgradeText and
        /// UnlockText are toggled so that at level 0 the same button reads as an unlock.
        /// </summary>
        public Button UpgradeButton;
        public Image UpgradeBackground;
        public Text UpgradeText;
        public Text UnlockText;
        public Text UpgradeCostText;
        public Image UpgradeCostIcon;
        public GameObject MaxContainer;

        /// <summary>
        /// Visible only while the skill is still locked.
        /// </summary>
        public GameObject UnlockWaveContainer;
        public Text UnlockWaveText;

        /// <summary>
        /// Use controls, shown instead of the upgrade controls for skills that IsUseSkillOnly
        /// reports; their cost comes from CurrentPlayerSkillUpgrade, not NextPlayerSkillUpgrade.
        /// </summary>
        public Button UseButton;
        public Image UseBackground;
        public Text UseCostText;
        public Image UseCostIcon;

        /// <summary>
        /// Set by Init and read by every handler, so Init must run before Resubscribe, a redraw or
        /// any click.
        /// </summary>
        public UserPlayerSkill UserPlayerSkill { get; set; }

        public void Init(UserPlayerSkill userPlayerSkill)
        {
            UpdateScrollRect();

            UserPlayerSkill = userPlayerSkill;
            SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(userPlayerSkill.PlayerSkill.Icon);
            SkillIcon.SetNativeSize();
            // The UI text is a format string whose placeholder receives the unlock wave;
            // RefreshLanguage rebuilds it the same way after a language change.
            UnlockWaveText.text = string.Format(UserService.GetUIText("UnlockAtWaveText"), UserPlayerSkill.PlayerSkill.UnlockWave);

            // Resubscribe also performs the first full redraw, so nothing else is needed after
            // Init.
            Resubscribe();
        }

        /// <summary>
        /// Called by Init and again by the panel on each reopen, because the panel's Close clears
        /// this row's disposables.
        /// </summary>
        public void Resubscribe()
        {
            AddDisposable(UserPlayerSkill.SubscribeProperty(() => UserPlayerSkill.IsUnlocked, OnUnlockedChanged));
            AddDisposable(UserPlayerSkill.SubscribeProperty(() => UserPlayerSkill.Level, OnLevelChanged));

            // A row whose next upgrade costs PowerStone is hidden entirely when CanPowerStoneShow
            // is false; the check repeats on every resubscribe, so visibility can change between
            // openings.
            if (UserPlayerSkill.NextPlayerSkillUpgrade != null && UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.PowerStone)
            {
                this.gameObject.SetActive(UserService.CanPowerStoneShow());
            }

            // Draws the current state at once instead of waiting for the first property change.
            OnUnlockedChanged();
            OnLevelChanged();
        }

        public void OnUnlockedChanged()
        {
            // A locked row shows the unlock-wave hint; unlocking hides it.
            UnlockWaveContainer.gameObject.SetActive(!UserPlayerSkill.IsUnlocked);

            // The unlock state decides which buttons appear, so the whole row is redrawn.
            OnLevelChanged();
        }

        public void OnLevelChanged()
        {
            SkillNameText.text = UserService.GetOtherText("PlayerSkillName", UserPlayerSkill.PlayerSkillId);
            // The level label is hidden at level 0 and always hidden for GemObstacleSummon.
            SkillLevelText.gameObject.SetActive(UserPlayerSkill.Level > 0 && UserPlayerSkill.PlayerSkillId != PlayerSkillId.GemObstacleSummon);
            SkillLevelText.text = UserService.GetUIText("LevelText") + UserPlayerSkill.Level.ToString();
            SkillDescriptionText.text = ViewManager.GetPlayerSkillDescription(UserPlayerSkill);
            // The icon stays grey until the first level is bought.
            SkillIcon.color = UserPlayerSkill.Level > 0 ? Color.white : Color.grey;

            // Both are reset to hidden first; the branches below switch on only the control that
            // applies, and a locked row keeps all of them hidden.
            MaxContainer.SetActive(false);
            UseButton.gameObject.SetActive(false);

            if (UserPlayerSkill.IsUnlocked)
            {
                if (PlayerSkillId.IsUseSkillOnly(UserPlayerSkill.PlayerSkillId))
                {
                    UseButton.gameObject.SetActive(true);
                    UpgradeButton.gameObject.SetActive(false);

                    UpdateUseButton();
                }
                else
                {
                    // A null next upgrade means the skill is at max level, so the Max marker
                    // replaces the upgrade button.
                    MaxContainer.SetActive(UserPlayerSkill.NextPlayerSkillUpgrade == null);
                    UpgradeButton.gameObject.SetActive(UserPlayerSkill.NextPlayerSkillUpgrade != null);
                    UpgradeText.gameObject.SetActive(UserPlayerSkill.Level > 0);
                    UnlockText.gameObject.SetActive(UserPlayerSkill.Level == 0);

                    UpdateUpgradeButton();
                }
            }
            else
            {
                UpgradeButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The active button shows which kind of cost this row displays; a locked or maxed row has
        /// neither button active and is left unchanged.
        /// </summary>
        public void OnCurrencyChanged()
        {
            if (UpgradeButton.gameObject.activeSelf)
            {
                UpdateUpgradeButton();
            }
            else if (UseButton.gameObject.activeSelf)
            {
                UpdateUseButton();
            }
        }

        private void UpdateUpgradeButton()
        {
            // The upgrade counts as affordable only when a next upgrade exists and UserService can
            // spend its currency amount.
            bool upgradable = UserPlayerSkill.NextPlayerSkillUpgrade != null && UserService.CanSpendCurrency(UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType, UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyAmount);

            // The button is blue when the cost is affordable, and also whenever the cost is Gem or
            // PowerStone, because clicking then opens the store. For example, a Coin cost of 500
            // with 300 coins shows grey, while a Gem cost of 50 with 10 gems shows blue.
            UpgradeBackground.sprite = upgradable || (UserPlayerSkill.NextPlayerSkillUpgrade != null && (UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.Gem || UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.PowerStone)) ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_grey");
            UpgradeCostText.GetComponent<Outline>().effectColor = upgradable || (UserPlayerSkill.NextPlayerSkillUpgrade != null && (UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.Gem || UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.PowerStone)) ? GameColor.BlueOutline : GameColor.GreyOutline;

            // At max level the cost icon and text keep their last values, but the upgrade button
            // is hidden by then.
            if (UserPlayerSkill.NextPlayerSkillUpgrade != null)
            {
                UpgradeCostIcon.sprite = ViewManager.UIAtlas.GetSprite(CurrencyIcon.GetIconName(UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType));
                UpgradeCostIcon.SetNativeSize();
                UpgradeCostText.text = Converters.ShortenNumberText(UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyAmount);
            }
        }

        private void UpdateUseButton()
        {
            if (UserPlayerSkill.CurrentPlayerSkillUpgrade != null)
            {
                // The use cost is the current upgrade's Amount, cast to long for CanSpendCurrency.
                bool useable = UserService.CanSpendCurrency(UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType, (long)UserPlayerSkill.CurrentPlayerSkillUpgrade.Amount);

                // The same colour rule as the upgrade button applies: blue when affordable or when
                // the cost is Gem or PowerStone.
                if (useable || (UserPlayerSkill.CurrentPlayerSkillUpgrade != null && (UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.Gem || UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.PowerStone)))
                {
                    UseBackground.sprite = ViewManager.UIAtlas.GetSprite("button_blue");
                    UseCostText.GetComponent<Outline>().effectColor = GameColor.BlueOutline;
                }
                else
                {
                    UseBackground.sprite = ViewManager.UIAtlas.GetSprite("button_grey");
                    UseCostText.GetComponent<Outline>().effectColor = GameColor.GreyOutline;
                }

                UseCostIcon.sprite = ViewManager.UIAtlas.GetSprite(CurrencyIcon.GetIconName(UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType));
                UseCostIcon.SetNativeSize();
                UseCostText.text = Converters.ShortenNumberText(UserPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
            }
        }

        /// <summary>
        /// Affordability is checked again here instead of relying on the button colour. The upgrade
        /// button carries a HoldPressButton, which the branches below stop or release.
        /// </summary>
        public void OnUpgradeButtonClick()
        {
            if (UserPlayerSkill.NextPlayerSkillUpgrade != null && UserService.CanSpendCurrency(UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType, UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyAmount))
            {
                SoundManager.PlayButtonUpgrade();
                // If the upgrade changes Level, the Level subscription redraws this row.
                UserService.UpgradeUserPlayerSkill(UserPlayerSkill);

                // Finishing the upgrade-button tutorial step immediately starts the close-menu
                // step.
                if (UserService.IsTutorialStarted(TutorialName.UpgradeSkillButton))
                {
                    UserService.CheckFinishTutorial(TutorialName.UpgradeSkillButton);
                    UserService.CheckStartTutorial(TutorialName.UpgradeSkillCloseMenu);
                }
                // For CoinObstacleLevelUp a single upgrade ends the hold press, hides the button
                // and closes the main menu.
                if (UserPlayerSkill.PlayerSkillId == PlayerSkillId.CoinObstacleLevelUp)
                {
                    UpgradeButton.GetComponent<HoldPressButton>().Stop();
                    UpgradeButton.gameObject.SetActive(false);
                    ViewManager.MainMenuView.OnCloseMenuButtonClick();
                }
            }
            else if (UserPlayerSkill.NextPlayerSkillUpgrade != null && (UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.Gem || UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.PowerStone))
            {
                // An unaffordable Gem or PowerStone cost opens the store for that currency with
                // the full cost amount, and a simulated pointer-up ends the hold press. An
                // unaffordable Coin cost does nothing.
                ViewManager.CurrencyStorePanelView.Show();
                ViewManager.CurrencyStorePanelView.Init(UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType, UserPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyAmount);
                UpgradeButton.GetComponent<HoldPressButton>().OnPointerUp(null);
            }
        }

        /// <summary>
        /// When the cost can be paid, only GemObstacleSummon has an action. When it can't be paid,
        /// a Gem or PowerStone cost opens the store with the current Amount.
        /// </summary>
        public void OnUseButtonClick()
        {
            if (UserPlayerSkill.CurrentPlayerSkillUpgrade != null)
            {
                if (UserService.CanSpendCurrency(UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType, (long)UserPlayerSkill.CurrentPlayerSkillUpgrade.Amount))
                {
                    if (UserPlayerSkill.PlayerSkillId == PlayerSkillId.GemObstacleSummon)
                    {
                        // The currency is spent only when MapView reports a damaged obstacle;
                        // otherwise an alert explains that the obstacle can't be restored.
                        if (ViewManager.MapView.IsObstacleDamaged())
                        {
                            SoundManager.PlayButtonGeneral();
                            UserService.UseUserPlayerSkillByCurrency(UserPlayerSkill);
                            ViewManager.MainMenuView.OnCloseMenuButtonClick();
                        }
                        else
                        {
                            ViewManager.AlertPanelView.Show();
                            ViewManager.AlertPanelView.Init(UserService.GetUIText("CantRestoreObstacle"));
                        }
                    }
                }
                else if (UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.Gem || UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType == CurrencyType.PowerStone)
                {
                    ViewManager.CurrencyStorePanelView.Show();

                    if (UserPlayerSkill.PlayerSkillId == PlayerSkillId.GemObstacleSummon)
                    {
                        ViewManager.CurrencyStorePanelView.Init(UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType, (long)UserPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                    }
                    else
                    {
                        ViewManager.CurrencyStorePanelView.Init(UserPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType, (long)UserPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the localized name, level and description, rebuilds the unlock-wave text, then
        /// lets the base class refresh its own text.
        /// </summary>
        public override void RefreshLanguage()
        {
            OnLevelChanged();
            UnlockWaveText.text = string.Format(UserService.GetUIText("UnlockAtWaveText"), UserPlayerSkill.PlayerSkill.UnlockWave);

            base.RefreshLanguage();
        }
    }
}
