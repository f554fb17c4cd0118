//图腾收集页面
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using System;
using System.Linq;
using VELTEVEX.Business;
namespace VELTEVEX.Views {
/// <summary>
/// The collection page lists every user tower, sorted by rarity string into five grids. It shows
/// unlocked/total counts for each grid and overall. Elements are created once and then redrawn on
/// later opens.
/// </summary>
public class TowerCollectionPanelView : BaseTogglePanelView {
	/// <summary>
	/// This flag guards element creation, so the element views are instantiated only on the first
	/// Init. Later calls redraw the existing views instead.
	/// </summary>
	bool _inited=false;

		
	public Text UnlockText;
	public Text CommonTowerCountText;
	public Text RareTowerCountText;
	public Text EpicTowerCountText;
	public Text LegendaryTowerCountText;
	public Text UltraTowerCountText;

	public LayoutGroup CommonTowerGrid;
	public LayoutGroup RareTowerGrid;
	public LayoutGroup EpicTowerGrid;
	public LayoutGroup LegendaryTowerGrid;
	public LayoutGroup UltraTowerGrid;
	public GameObject TowerCollectionElementPrefab;
	public RectTransform ScrollGrid;
	public UnscaledTimeParticleSystem GlowDot;

	/// <summary>
	/// There is one list per rarity, each kept in the order that UserTowerDict.Values yields. The
	/// counting, lookup, Close and RefreshLanguage code all walk these five lists.
	/// </summary>
	public List<TowerCollectionElementView> CommonTowerList=new List<TowerCollectionElementView>();
	public List<TowerCollectionElementView> RareTowerList=new List<TowerCollectionElementView>();
	public List<TowerCollectionElementView> EpicTowerList=new List<TowerCollectionElementView>();
	public List<TowerCollectionElementView> LegendaryTowerList=new List<TowerCollectionElementView>();
	public List<TowerCollectionElementView> UltraTowerList=new List<TowerCollectionElementView>();

	public void Init(){
		if (!this._inited) {
			this._inited = true;

			// create towers
			this.CommonTowerList = UserService.UserTowerDict.Values.Where (x => x.Tower.Rarity == "Common").Select (x => this.CreateElementView (x, this.CommonTowerGrid.transform)).ToList ();
			this.RareTowerList = UserService.UserTowerDict.Values.Where (x => x.Tower.Rarity == "Rare").Select (x => this.CreateElementView (x, this.RareTowerGrid.transform)).ToList ();
			this.EpicTowerList = UserService.UserTowerDict.Values.Where (x => x.Tower.Rarity == "Epic").Select (x => this.CreateElementView (x, this.EpicTowerGrid.transform)).ToList ();
			this.LegendaryTowerList = UserService.UserTowerDict.Values.Where (x => x.Tower.Rarity == "Legendary").Select (x => this.CreateElementView (x, this.LegendaryTowerGrid.transform)).ToList ();
			this.UltraTowerList = UserService.UserTowerDict.Values.Where (x=> x.Tower.Rarity == "Ultra").Select (x => this.CreateElementView (x, this.UltraTowerGrid.transform)).ToList ();
		} else {
			// On reopening, each element is redrawn and its IsNew subscription is added again,
			// since Close cleared it.
			foreach (var towerView in this.CommonTowerList) {
				towerView.Resubscribe ();
			}
			foreach (var towerView in this.RareTowerList) {
				towerView.Resubscribe ();
			}
			foreach (var towerView in this.EpicTowerList) {
				towerView.Resubscribe ();
			}
			foreach (var towerView in this.LegendaryTowerList) {
				towerView.Resubscribe ();
			}

			foreach (var towerView in this.UltraTowerList) {
				towerView.Resubscribe ();
			}
		}

		// reset scroll rect
		var contentTransform = this.GetComponentInChildren<VerticalLayoutGroup> ().GetComponent<RectTransform> ();
		contentTransform.anchoredPosition = new Vector2 (contentTransform.anchoredPosition.x, 0);

		this.UpdateTowerCountText ();
		this.RefreshLanguage ();
	}
	public void UpdateGlowDot(){
		// The glow dot shows only while the grid's y position lies between -0.1 and 16. For
		// example, 10 shows it, while 20 or -1 hides it.
		if (ScrollGrid.anchoredPosition.y <= 16f && ScrollGrid.anchoredPosition.y >= -0.1f) {
			this.ToggleGlowDot (true);
		} else {
			this.ToggleGlowDot (false);
		}
	}

	public void ToggleGlowDot(bool show){
		// SetActive is called only when the visible state actually changes.
		if (this.GlowDot.gameObject.activeSelf != show) {
			this.GlowDot.gameObject.SetActive (show);
		}
	}

	public TowerCollectionElementView CreateElementView (UserTower userTower, Transform parent){
		var go = GameObject.Instantiate (this.TowerCollectionElementPrefab);
		// Reparenting keeps the world scale by default. Resetting localScale afterwards keeps the
		// tile at its prefab size under a scaled canvas.
		go.transform.SetParent (parent);
		go.transform.localScale = Vector3.one;

		var towerCollectionElementView = go.GetComponent<TowerCollectionElementView> ();
		// The element fills itself and subscribes to its tower before the view is returned into
		// the rarity list.
		towerCollectionElementView.Init (userTower);

		return towerCollectionElementView;
	}
	public void UpdateTowerCountText(){
		// An element counts as unlocked when its tower's GachaLevel is above zero, the same test
		// the element itself uses.
		var commonCount = this.CommonTowerList.Count (x => x.UserTower.GachaLevel > 0);
		var rareCount = this.RareTowerList.Count (x => x.UserTower.GachaLevel > 0);
		var epicCount = this.EpicTowerList.Count (x => x.UserTower.GachaLevel > 0);
		var legendaryCount = this.LegendaryTowerList.Count (x => x.UserTower.GachaLevel > 0);
		var ultraCount = this.UltraTowerList.Count (x => x.UserTower.GachaLevel > 0);

		var commonTotal = this.CommonTowerList.Count;
		var rareTotal = this.RareTowerList.Count;
		var epicTotal = this.EpicTowerList.Count;
		var legendaryTotal = this.LegendaryTowerList.Count;
		var ultraTotal = this.UltraTowerList.Count;

		this.CommonTowerCountText.text = commonCount.ToString () + "/" + commonTotal.ToString ();
		this.RareTowerCountText.text = rareCount.ToString () + "/" + rareTotal.ToString ();
		this.EpicTowerCountText.text = epicCount.ToString () + "/" + epicTotal.ToString ();
		this.LegendaryTowerCountText.text = legendaryCount.ToString () + "/" + legendaryTotal.ToString ();
		this.UltraTowerCountText.text = ultraCount.ToString() + "/" + ultraTotal.ToString();

		// The UnlockedText string is given the summed unlocked and total counts. For example,
		// 3+2+1+0+0 unlocked out of 10+8+6+4+2 passes 6 and 30.
		this.UnlockText.text = string.Format (UserService.GetUIText ("UnlockedText"), commonCount + rareCount + epicCount + legendaryCount + ultraCount, commonTotal + rareTotal + epicTotal + legendaryTotal + ultraTotal);
	}

	/// <summary>
	/// This finds the element by tower reference in the list for the tower's rarity and redraws it.
	/// A tower with no element, or an unmatched rarity, is ignored.
	/// </summary>
	public void UpdateElementView (UserTower userTower){
		TowerCollectionElementView towerCollectionElementView = null;
		if(userTower.Tower.Rarity == "Common"){
			towerCollectionElementView = this.CommonTowerList.FirstOrDefault (x => x.UserTower == userTower);
		} else if(userTower.Tower.Rarity == "Rare"){
			towerCollectionElementView = this.RareTowerList.FirstOrDefault (x => x.UserTower == userTower);
		} else if(userTower.Tower.Rarity == "Epic"){
			towerCollectionElementView = this.EpicTowerList.FirstOrDefault (x => x.UserTower == userTower);
		} else if(userTower.Tower.Rarity == "Legendary"){
			towerCollectionElementView = this.LegendaryTowerList.FirstOrDefault (x => x.UserTower == userTower);
		} else if(userTower.Tower.Rarity == "Ultra"){
			towerCollectionElementView = this.UltraTowerList.FirstOrDefault (x => x.UserTower == userTower);
		}

		if(towerCollectionElementView != null){
			towerCollectionElementView.Resubscribe ();
		}
	}
	
	public void OnGachaButtonClick(){
		SoundManager.PlayOpenTowerGachaPanel ();
		ViewManager.TowerGachaPanelView.Show ();
		ViewManager.TowerGachaPanelView.Init (true);
		// The glow dot is hidden while the gacha panel is open.
		ViewManager.TowerCollectionPanelView.ToggleGlowDot (false);
	}
	/// <summary>
	/// Each element's subscriptions are dropped before the base close. Init adds them back through
	/// Resubscribe when the panel is opened again.
	/// </summary>
	public override void Close(){
		foreach (var element in this.CommonTowerList) {
			element.ClearDisposables ();
		}
		foreach (var element in this.RareTowerList) {
			element.ClearDisposables ();
		}
		foreach (var element in this.EpicTowerList) {
			element.ClearDisposables ();
		}
		foreach (var element in this.LegendaryTowerList) {
			element.ClearDisposables ();
		}
		foreach (var element in this.UltraTowerList) {
			element.ClearDisposables ();
		}
		base.Close ();
	}

	/// <summary>
	/// Every element refreshes its language first, then the panel refreshes its own texts.
	/// </summary>
	public override void RefreshLanguage () {
		foreach (var view in this.CommonTowerList) {
			view.RefreshLanguage ();
		}
		foreach (var view in this.RareTowerList) {
			view.RefreshLanguage ();
		}
		foreach (var view in this.EpicTowerList) {
			view.RefreshLanguage ();
		}
		foreach (var view in this.LegendaryTowerList) {
			view.RefreshLanguage ();
		}
		foreach (var view in this.UltraTowerList) {
			view.RefreshLanguage ();
		}
		base.RefreshLanguage ();
	}
}
}
