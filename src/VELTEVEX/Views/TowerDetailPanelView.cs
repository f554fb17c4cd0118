//塔详细依赖UI
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Melsatra;
using VELTEVEX.Business;
namespace VELTEVEX.Views {
/// <summary>
/// Detail panel for one UserTower. It shows the name, rarity, description, skill, gacha-level
/// progress and bonus, plus level texts that follow Level and ExtraLevel changes. The Prev and Next
/// buttons re-run Init with another tower.
/// </summary>
public class TowerDetailPanelView : BasePanelView {
	public TowerAnimator TowerAnimator;
	public Image TowerRarityTop;
	public Image TowerRarityBg;
	public Text TowerNameText;
	public Text TowerRarityText;
	public Text TowerDescriptionText;
	public Text TowerLevelText;
	public Text AttackDescriptionText;
	public Image SkillIcon;
	public Text SkillNameText;
	public Text SkillDescriptionText;

	//gacha
	public Image GachaLevelBg;
	public Image GachaLevelBanner;
	public List<Image> GachaLevelStarList;
	public Image TowerPieceIcon;
	public Image GachaLevelProgress;
	public Text GachaLevelText;
	public Text GachaLevelMultiplierText;

	public Button PrevButton;
	public Button NextButton;

	public ParticleSystem EpiphanyEffect;

	public UserTower UserTower {get;set;}
	
	//仅搜索Rarity对应的颜色
	public Color GetRarityTextColor (string rarity){
		switch (rarity) {
		case "Common":
			return new Color32 (194, 228, 255, 255);
		case "Rare":
			return new Color32 (116, 236, 255, 255);
		case "Epic":
			return new Color32 (255, 138, 255, 255);
		case "Legendary":
			return new Color32 (251, 241, 74, 255);
		case "Ultra":
			return new Color32 (152, 222, 247, 255);
		}
		return Color.white;
	}
	
	public void Init(UserTower userTower) {
		// The previous tower's subscriptions are cleared, so re-initializing for another tower
		// leaves only the new tower's handlers.
		this.ClearDisposables ();
		this.UserTower = userTower;

		this.TowerAnimator.Init (this.UserTower.TowerId, "IdleUI",this.UserTower.IsEpiphany);
		this.TowerRarityTop.sprite = ViewManager.UIAtlas.GetSprite ("frame_" + userTower.Tower.Rarity.ToLower () + "_top");
		this.TowerRarityBg.sprite = ViewManager.UIAtlas.GetSprite ("frame_" + userTower.Tower.Rarity.ToLower () + "_bg");
		// The RarityText format is given the hex form of the rarity colour and the localized name
		// looked up by the rarity plus "Text". For example, "Epic" looks up "EpicText".
		this.TowerRarityText.text = string.Format (UserService.GetUIText ("RarityText"), CommonUIFunction.ColorToHex (this.GetRarityTextColor (userTower.Tower.Rarity)), UserService.GetUIText (userTower.Tower.Rarity + "Text"));
		this.TowerNameText.text = UserService.GetTowerText ("Name", this.UserTower.TowerId);
		this.TowerDescriptionText.text = UserService.GetTowerText ("Description", this.UserTower.TowerId);

		this.SkillIcon.sprite = ViewManager.IconAtlas.GetSprite (this.UserTower.TowerSkill.Icon);
		this.SkillNameText.text = ViewManager.GetTowerSkillName (this.UserTower);

		ViewManager.UpdateGachaLevelStarList (this.UserTower.GachaLevel, this.GachaLevelStarList);
		// The piece icon depends on rarity: Legendary and Ultra have their own sprites, and every
		// other rarity uses the generic unknown sprite.
		if (this.UserTower.Tower.Rarity == "Legendary") {
			this.TowerPieceIcon.sprite = ViewManager.UIAtlas.GetSprite ("frame_tower_unknown_rare_s");
		} else if (this.UserTower.Tower.Rarity == "Ultra") {
            this.TowerPieceIcon.sprite = ViewManager.UIAtlas.GetSprite(this.UserTower.Tower.UltraStoneSpriteName);
		} else {
			this.TowerPieceIcon.sprite = ViewManager.UIAtlas.GetSprite ("frame_tower_unknown_s");
		}
		this.GachaLevelBg.color = ViewManager.GetRarityColor (this.UserTower.Tower.Rarity);
		this.GachaLevelBanner.sprite = ViewManager.UIAtlas.GetSprite ("frame_tower_" + this.UserTower.Tower.Rarity.ToLower () + "_banner");
		// A null next level marks the maximum, which shows the max text and hides the bar.
		if (this.UserTower.NextTowerGachaLevel != null) {

			if (this.UserTower.Tower.Rarity == "Ultra") {
				this.GachaLevelText.text = string.Format ("{0}/{1}", this.UserTower.UltraCurrency, this.UserTower.NextTowerGachaLevel.PieceCount);
				// Ultra progress counts UltraCurrency and is held at full once it passes the
				// requirement. For example, 12 against 10 shows "12/10" with a fill of 1.
				if (this.UserTower.UltraCurrency > this.UserTower.NextTowerGachaLevel.PieceCount)
					this.GachaLevelProgress.fillAmount = 1;
				else
					this.GachaLevelProgress.fillAmount = (float)this.UserTower.UltraCurrency / (float)this.UserTower.NextTowerGachaLevel.PieceCount;
			} else {
				this.GachaLevelText.text = string.Format ("{0}/{1}", this.UserTower.PieceCount, this.UserTower.NextTowerGachaLevel.PieceCount);
				// Other rarities count pieces. For example, 4 of 8 shows "4/8" with a fill of 0.5.
				this.GachaLevelProgress.fillAmount = (float)this.UserTower.PieceCount / (float)this.UserTower.NextTowerGachaLevel.PieceCount;
			}
			this.GachaLevelProgress.gameObject.SetActive (true);
		} else {
			this.GachaLevelText.text = UserService.GetUIText ("GachaMaxText");
			this.GachaLevelProgress.gameObject.SetActive (false);
		}

		// The multiplier is shown as a percentage bonus: 1.25 gives (1.25 - 1) * 100 = 25. Skill
		// and SkillDuration share one text. Any other bonus type leaves the previous text in
		// place.
		var towerGachaMultiplier = UserService.GetTowerGachaLevelMultiplier (UserTower);
		switch (this.UserTower.Tower.GachaLevelBonusType) {
		case "Attack":
					this.GachaLevelMultiplierText.text = string.Format (UserService.GetUIText ("TowerDetailPanelText1"), (Converters.FloatText ((towerGachaMultiplier - 1) * 100f)));
					break;
		case "Skill":
		case "SkillDuration":
					this.GachaLevelMultiplierText.text = string.Format (UserService.GetUIText ("TowerDetailPanelText2"), (Converters.FloatText ((towerGachaMultiplier - 1) * 100f)));
					break;
		case "Speed":
					this.GachaLevelMultiplierText.text = string.Format (UserService.GetUIText ("TowerDetailPanelText3"), (Converters.FloatText ((towerGachaMultiplier - 1) * 100f)));
					break;
		}

		// Both level properties feed one handler because the displayed value is TotalLevel.
		this.AddDisposable (PropertyWeakSubscription.Subscribe (this.UserTower, () => this.UserTower.Level, this.OnLevelChanged));
		this.AddDisposable (PropertyWeakSubscription.Subscribe (this.UserTower, () => this.UserTower.ExtraLevel, this.OnLevelChanged));
		this.OnLevelChanged ();

		// The Prev and Next buttons are hidden when at most one tower has been unlocked.
		if (UserService.UserTowerDict.Values.Count (x => x.GachaLevel > 0) <= 1) {
			this.PrevButton.gameObject.SetActive (false);
			this.NextButton.gameObject.SetActive (false);
		} else {
			this.PrevButton.gameObject.SetActive (true);
			this.NextButton.gameObject.SetActive (true);
		}
		this.EpiphanyEffect.gameObject.SetActive (userTower.IsEpiphany);

		// This is called only after every field of the panel has been filled for this tower.
		UserService.ReadTower (userTower);
		RefreshLanguage ();
        
    }
    
    public void OnLevelChanged(){
		this.TowerLevelText.text = UserService.GetUIText ("LevelText") + " " + this.UserTower.TotalLevel.ToString ();
		this.AttackDescriptionText.text = ViewManager.GetTowerAttackDescription (this.UserTower);
		this.SkillDescriptionText.text = ViewManager.GetTowerSkillDescription (this.UserTower);
	}
	
	public void OnPrevButtonClick(){
		SoundManager.PlayButtonGeneral ();
		this.ClearDisposables ();
		// The tower chosen by UserService goes straight into Init, which rebuilds the whole panel
		// and its subscriptions.
		this.Init (UserService.GetPrevTower (this.UserTower));
	}
	
	public void OnNextButtonClick(){
		SoundManager.PlayButtonGeneral ();
		this.ClearDisposables ();
		this.Init (UserService.GetNextTower (this.UserTower));
	}
	
	public void OnUpgradeButtonClick(){
		// An upgrade happens only when a next level exists. No redraw is done here, because the
		// level texts rely on the Level and ExtraLevel subscriptions.
		if (UserService.TowerHaveNextLevel (UserTower)) {
			SoundManager.PlayButtonUpgrade ();
			UserService.UpgradeTower (UserTower);
		}
	}
	
	/// <summary>
	/// On close, this updates the main menu's new icon and drops the subscriptions. It then
	/// re-checks the collection glow dot, which was hidden when this panel opened.
	/// </summary>
	public override void Close(){
		ViewManager.MainMenuView.UpdateNewIcon ();
		this.ClearDisposables ();
		ViewManager.TowerCollectionPanelView.UpdateGlowDot ();
		base.Close ();
	}
}
}
