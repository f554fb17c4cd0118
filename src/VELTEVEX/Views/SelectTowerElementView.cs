/*
 * Shows one tower as a choice in the tower-selection list. Init fills the icon, rarity frame,
 * colors, level, attack and skill texts and star row from the user's tower. It hides the card for
 * a tower with no gacha level or for the tower already in the target slot, then fades the content
 * in. A click passes the tower to the selection panel for assignment, then every tower slot view
 * refreshes its empty-slot frame.
 */
using DG.Tweening;
using Kernys.Bson;
using VELTEVEX.Models;
using VELTEVEX.Modules.LocalNotificationModule;
using VELTEVEX.Services;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    public class SelectTowerElementView : BaseElementView
    {
        public UserTower UserTower { get; set; }

        public CanvasGroup Content;
        public Image TowerRarityFrame;
        public Image TowerIcon;
        public Image RarityBackground;
        public Image RarityForeground;
        public Text TowerLevelText;
        public Text AttackDescriptionText;
        public Text SkillNameText;
        public Text SkillDescriptionText;
        public List<Image> SkillLevelStarList;

        public GameObject PlacedContainer;

        public GameObject CantSelectContainer;

        /// <summary>
        /// targetUserTower 是选中的塔
        /// </summary>
        public void Init(UserTower userTower, UserTower targetUserTower)
        {
            UpdateScrollRect();

            UserTower = userTower;

            TowerIcon.sprite = ViewManager.GetTowerSprite(UserTower);
            Common.AdjustSpriteImage(TowerIcon);

            TowerRarityFrame.sprite = ViewManager.UIAtlas.GetSprite("frame_tower_" + userTower.Tower.Rarity.ToLower());
            RarityBackground.color = ViewManager.GetRarityColor(UserTower.Tower.Rarity);
            RarityForeground.color = ViewManager.GetRarityForegroundColor(userTower.Tower.Rarity);

            // Hidden when GachaLevel is 0 or when this is the same tower object as the target
            // slot's. For example, GachaLevel 2 and a different tower stays visible.
            gameObject.SetActive(userTower.GachaLevel > 0 && userTower != targetUserTower);

            TowerLevelText.text = UserService.GetUIText("LevelText") + " " + UserTower.TotalLevel;

            // Tower Description
            AttackDescriptionText.text = ViewManager.GetTowerAttackDescription(UserTower);
            SkillNameText.text = ViewManager.GetTowerSkillName(UserTower);
            SkillDescriptionText.text = ViewManager.GetTowerSkillDescription(UserTower);

            // Placed container
            CantSelectContainer.SetActive(!UserTower.CanSelect);
            // The placed marker shows only for a selectable tower that already occupies a slot; a
            // tower that can't be selected shows the blocking overlay instead.
            PlacedContainer.gameObject.SetActive(UserService.GetUserTowerSlot(UserTower) != null && UserTower.CanSelect);
            ViewManager.UpdateGachaLevelStarList(UserTower.GachaLevel, SkillLevelStarList);
            Content.alpha = 0;
            // SetUpdate(true) runs the fade on unscaled time, so it still plays while the game is
            // paused.
            Content.DOFade(1, 0.4f).SetUpdate(true);
        }

        public void OnSelectButtonClick()
        {
            if (!UserTower.CanSelect)
            {
                return;
            }

            UserTowerSlot userTowerSlot = UserService.GetUserTowerSlot(UserTower);
            // A tower that already sits in a slot can be picked again only in tower setup mode.
            if (userTowerSlot != null && !ViewManager.IsTowerSetupMode)
            {
                return;
            }

            SoundManager.Play("sfx_place_tower");
            ViewManager.SelectTowerPanelView.SelectUserTower(UserTower);

            // Runs after the assignment, so each slot frame reflects the new placement.
            foreach (var towerView in ViewManager.TowerListView.TowerViewList)
            {
                towerView.UpdateEmptySlotFrame();
            }
        }
    }
}
