/*
 * Shows the name, rank, level, attack and skill of the tower held by a map tower's slot. Init
 * records the tower view, highlights the tower's buff frame in the tower list and calls
 * Resubscribe. Resubscribe rebinds every subscription to the slot's current tower and runs again
 * whenever the slot's TowerId changes. Level changes refresh the texts and can play a short pulse
 * on the level label. Close drops the subscriptions and undoes the range and buff-frame
 * highlighting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VELTEVEX.Views
{
    public class TowerInfoView : BasePanelView
    {
        public Text TowerNameText;
        public Text TowerLevelText;
        public Image TowerRankBanner;

        public Text AttackDescriptionText;
        public Image SkillIcon;

        public List<Image> GachaLevelStarList;

        public Text SkillNameText;
        public Text SkillDescriptionText;

        public Business.UserTowerSlot UserTowerSlot { get; set; }
        public Business.UserTower UserTower { get; set; }
        public TowerView CurrentTowerView { get; set; }

        public void Init(TowerView towerView)
        {
            CurrentTowerView = towerView;
            UserTowerSlot = CurrentTowerView.UserTowerSlot;
            UserTower = UserTowerSlot.UserTower;

            ViewManager.TowerListView.UpdateBuffFrame(UserTower);

            Resubscribe();
            RefreshLanguage();
        }

        public void Resubscribe()
        {
            // All subscriptions are cleared first, so when the tower changes the old tower's level
            // subscriptions do not keep firing alongside the new ones.
            ClearDisposables();
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<Business.UserTowerSlot, int>(UserTowerSlot, () => UserTowerSlot.TowerId, OnTowerIdChanged));

            UserTower = UserTowerSlot.UserTower;
            // An empty slot leaves the previous texts and sprites unchanged and only keeps the
            // TowerId subscription.
            if (UserTower != null) {
                TowerNameText.text = UserService.GetTowerText("Name", UserTower.TowerId);
                TowerRankBanner.sprite = ViewManager.UIAtlas.GetSprite("banner_tower_" + UserTower.Tower.Rarity.ToLower());
                SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(UserTower.TowerSkill.Icon);
                ViewManager.UpdateGachaLevelStarList(UserTower.GachaLevel, GachaLevelStarList);
                SkillNameText.text = ViewManager.GetTowerSkillName(UserTower);

                AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<Business.UserTower, int>(UserTower, () => UserTower.Level, OnTowerLevelChanged, true));
                AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<Business.UserTower, int>(UserTower, () => UserTower.ExtraLevel, OnTowerLevelChanged, true));
                // Called with false so the first fill of the texts plays no pulse.
                OnTowerLevelChanged(false);
            }
        }

        public void OnTowerIdChanged()
        {
            Resubscribe();
        }

        public void OnTowerLevelChanged(object playAnimation)
        {
            // Shows TotalLevel, which is why both Level and ExtraLevel changes route here.
            TowerLevelText.text = UserService.GetUIText("LevelText") + " " + UserTower.TotalLevel.ToString();
            // Resets the scale so each update starts from normal size.
            TowerLevelText.transform.localScale = Vector3.one;

            AttackDescriptionText.text = ViewManager.GetTowerAttackDescription(UserTower);
            SkillDescriptionText.text = ViewManager.GetTowerSkillDescription(UserTower);

            if ((bool)playAnimation) {
                // The pulse grows the label to 1.2x over 0.05 s, then shrinks it back over 0.05 s.
                // Both steps ignore Time.timeScale.
                TowerLevelText.transform.DOScale(Vector3.one * 1.2f, 0.05f).OnComplete(()=>{
                    TowerLevelText.transform.DOScale(Vector3.one, 0.05f).SetUpdate(true);
                }).SetUpdate(true);
            }
        }
        
        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
            if (ViewManager.IsEditMode) {
                ViewManager.MainMenuView.OnCloseEditButtonClick();
            }
        }

        public override void Close()
        {
            ClearDisposables();
            ViewManager.MapView.HideTowerRange();
            // A null argument clears the buff frame highlighting that Init set for this tower.
            ViewManager.TowerListView.UpdateBuffFrame(null);

            if (CurrentTowerView != null) {
                CurrentTowerView = null;
            }

            base.Close();
        }
    }
}
