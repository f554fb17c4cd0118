//塔收集依赖UI

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
namespace VELTEVEX.Views {
/// <summary>
/// One tile of the collection grid for a single UserTower. Init sets the parts that depend only on
/// the tower's rarity. Resubscribe redraws the parts that depend on the user's progress, and the
/// panel calls it again on reopen and after an update.
/// </summary>
public class TowerCollectionElementView : BaseElementView {	
	public Image TowerIcon;
	public Image TowerRarityFrame;
	public Image LockedSprite;
	public Image RarityLevelBackground;
	public Text TowerLevelText;
	public Image RarityBackground;
	public Image RarityForeground;
	public GameObject NewIcon;
	public GameObject ExclusiveContainer;

	//small rarity
	public GameObject SkillLevelContainer;
	public Image TowerRarityBanner;
	public List<Image> SkillLevelStarList;
	public Image TowerPieceIcon;
	public Image SkillLevelProgress;
	public Text SkillLevelText;

	//Ultra special rarity
	public GameObject UltraLevelContainer;
	public List<Image> UltraSkillLevelStarList;

	public UserTower UserTower {get;set;}
	/// <summary>
	/// True once GachaLevel is above zero. Resubscribe sets it, and the click handler also checks
	/// it.
	/// </summary>
	bool _isUnlocked;
	bool _hasTowerPieceUnlocked;

	public void Init(UserTower userTower){
		UpdateScrollRect ();
		this.UserTower = userTower;
        this.TowerIcon.sprite = ViewManager.GetTowerSprite (userTower);
		Common.AdjustSpriteImage (this.TowerIcon);
		// Sprite names are built from the lowercased rarity. For example, "Epic" gives
		// "frame_tower_epic" for the frame and "frame_tower_epic_banner_s" for the banner.
		this.TowerRarityFrame.sprite = ViewManager.UIAtlas.GetSprite ("frame_tower_" + userTower.Tower.Rarity.ToLower ());
		this.TowerRarityBanner.sprite = ViewManager.UIAtlas.GetSprite ("frame_tower_" + userTower.Tower.Rarity.ToLower () + "_banner_s");
		Resubscribe ();
	}
	public void Resubscribe(){
		this._isUnlocked = this.UserTower.GachaLevel > 0;
		this.LockedSprite.gameObject.SetActive (!this._isUnlocked);
        // The icon is tinted black unless the tower is unlocked or _hasTowerPieceUnlocked is set.
        this.TowerIcon.color = (this._isUnlocked || this._hasTowerPieceUnlocked) ? Color.white : Color.black;
		this.RarityLevelBackground.gameObject.SetActive (this._isUnlocked);
		this.RarityLevelBackground.color = ViewManager.GetRarityLevelBackgroundColor (this.UserTower.Tower.Rarity);

		this.TowerLevelText.text = this.UserTower.TotalLevel.ToString ();
		this.RarityBackground.color = ViewManager.GetRarityColor (this.UserTower.Tower.Rarity);
		this.RarityForeground.color = ViewManager.GetRarityForegroundColor (this.UserTower.Tower.Rarity);

		// The exclusive badge appears only on locked towers whose BlockGachaType is "FinishMap" or
		// "BundleOrFinishMap".
		this.ExclusiveContainer.SetActive (!this._isUnlocked && (this.UserTower.Tower.BlockGachaType == "FinishMap" || this.UserTower.Tower.BlockGachaType == "BundleOrFinishMap"));

		// Both level containers are hidden first, so a locked tower shows neither of them even
		// after an earlier call had shown one.
		this.SkillLevelContainer.SetActive (false);
		this.UltraLevelContainer.SetActive (false);
		if (this._isUnlocked) {
			// Ultra towers use their own star row and show no piece-progress text or bar.
			if (this.UserTower.Tower.Rarity == "Ultra") {
				this.UltraLevelContainer.SetActive (true);
				ViewManager.UpdateGachaLevelStarList (this.UserTower.GachaLevel, this.UltraSkillLevelStarList);
			} else { 
				this.SkillLevelContainer.SetActive (true);
				ViewManager.UpdateGachaLevelStarList (this.UserTower.GachaLevel, this.SkillLevelStarList);
				if (this.UserTower.Tower.Rarity == "Legendary") {
					this.TowerPieceIcon.sprite = ViewManager.UIAtlas.GetSprite ("frame_tower_unknown_rare_s");
				}


				// A null NextTowerGachaLevel marks the top gacha level, which gets the max text
				// and no bar. Otherwise, 3 pieces against a requirement of 10 gives the text
				// "3/10" and a fill of 0.3.
				if (this.UserTower.NextTowerGachaLevel != null) {
					this.SkillLevelText.text = string.Format ("{0}/{1}", this.UserTower.PieceCount, this.UserTower.NextTowerGachaLevel.PieceCount);
					this.SkillLevelProgress.fillAmount = (float)this.UserTower.PieceCount / (float)this.UserTower.NextTowerGachaLevel.PieceCount;
					this.SkillLevelProgress.gameObject.SetActive (true);
				} else {
					this.SkillLevelText.text = UserService.GetUIText ("GachaMaxText");
					this.SkillLevelProgress.gameObject.SetActive (false);
				}
			}
		}

		// Every call adds a new IsNew subscription. The panel's Close clears this element's
		// disposables, and its next Init calls Resubscribe to add the subscription again.
		this.AddDisposable (Melsatra.PropertyWeakSubscription.Subscribe (UserTower, () => UserTower.IsNew, this.OnIsNewChanged));
		this.OnIsNewChanged ();
	}
	public void OnIsNewChanged(){
		this.NewIcon.SetActive (this.UserTower.IsNew);
	}
	
	public void OnTowerButtonClick(){
		SoundManager.PlayButtonGeneral ();
		// Only unlocked towers open the detail panel. Show runs before Init, and the collection's
		// glow dot is hidden while the detail panel is open.
		if (this._isUnlocked) {
		ViewManager.TowerDetailPanelView.Show ();
		ViewManager.TowerDetailPanelView.Init (this.UserTower);
		ViewManager.TowerCollectionPanelView.ToggleGlowDot (false);
		}
	}
}
}
