/*
 * Runs the panel that picks a tower for one slot. Init remembers the target slot and walks all
 * user towers sorted by rarity. It reuses a card with the same TowerId or creates one, then
 * reorders the cards to match the sort. SelectUserTower, called from a card, assigns the tower to
 * that slot, closes the panel, opens info on the matching tower view and advances the wave 1 or
 * wave 3 tutorial. Tower popovers are off while the panel is open and come back on in Close.
 */
using DG.Tweening;
using Kernys.Bson;
using VELTEVEX.Models;
using VELTEVEX.Modules.LocalNotificationModule;
using VELTEVEX.Services;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra;

namespace VELTEVEX.Views
{
    public class SelectTowerPanelView : BasePanelView
    {
        public List<SelectTowerElementView> List = new List<SelectTowerElementView>();

        public LayoutGroup SelectTowerElementGrid;
        public GameObject SelectTowerElementPrefab;
        public UserTowerSlot TargetUserTowerSlot { get; set; }

    
        /// <summary>
        /// targetUserTowerSlot must be non-null, because its UserTower is passed to every card.
        /// </summary>
        public void Init(UserTowerSlot targetUserTowerSlot)
        {
            PopoverManager.TurnOnTowerPopoverParent(false);

            TargetUserTowerSlot = targetUserTowerSlot;

            int newIndex = 0;

            // LINQ OrderBy is stable, so towers of equal rarity keep the dictionary's enumeration
            // order.
            foreach (var userTower in UserService.UserTowerDict.Values.OrderBy(x => CommonUIFunction.SortByRarity(x.Tower.Rarity)))
            {
                SelectTowerElementView view = List.FirstOrDefault(x => x.UserTower.TowerId == userTower.TowerId);

                if (view == null)
                {
                    view = CreateElementView(userTower);
                    List.Add(view);
                }
                else
                {
                    // An existing card is re-initialized so it reflects the new target slot and
                    // the tower's current state.
                    view.Init(userTower, TargetUserTowerSlot.UserTower);
                }
                // The sibling index follows the sorted order, so the layout group shows cards in
                // that order whenever each card was created.
                view.transform.SetSiblingIndex(newIndex);
                newIndex++;
            }

            // Scrolls back to the top on each opening; this needs a VerticalLayoutGroup among the
            // children.
            RectTransform content = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0);

            RefreshLanguage();

            // Opening the panel completes the select-slot tutorial step and starts the assign
            // step; only the first started branch runs.
            if (UserService.IsTutorialStarted("Wave1SelectTowerSlot"))
            {
                UserService.CheckFinishTutorial("Wave1SelectTowerSlot");
                UserService.CheckStartTutorial("Wave1AssignTower");
            }
            else if (UserService.IsTutorialStarted("Wave3SelectTowerSlot"))
            {
                UserService.CheckFinishTutorial("Wave3SelectTowerSlot");
                UserService.CheckStartTutorial("Wave3AssignTower");
            }
        }
        public SelectTowerElementView CreateElementView(UserTower userTower)
        {
            GameObject go = GameObject.Instantiate(SelectTowerElementPrefab);
            go.transform.SetParent(SelectTowerElementGrid.transform);
            go.transform.localScale = Vector3.one;
            var view = go.GetComponent<SelectTowerElementView>();
            // TargetUserTowerSlot must already be set, which Init does before creating any card.
            view.Init(userTower, TargetUserTowerSlot.UserTower);
            return view;
        }

        public override void Close()
        {
            foreach (var view in List)
            {  
                view.ClearDisposables();
            }

            base.Close();

            PopoverManager.TurnOnTowerPopoverParent(true);
        }

        public void SelectUserTower(UserTower userTower)
        {
            UserService.AssignTower(userTower, TargetUserTowerSlot);
            // Close comes after the assignment; it clears card disposables and turns tower
            // popovers back on.
            Close();

            // First throws if no tower view holds this exact UserTower object.
            TowerView targetTowerView = ViewManager.TowerListView.TowerViewList.First(x => x.UserTower == userTower);
            targetTowerView.CheckOpenTowerInfo();

            // The assign step hands over to the close-edit step for whichever wave tutorial is
            // running.
            if (UserService.IsTutorialStarted("Wave1AssignTower"))
            {
                UserService.CheckFinishTutorial("Wave1AssignTower");
                UserService.CheckStartTutorial("Wave1CloseEdit");
            }
            else if (UserService.IsTutorialStarted("Wave3AssignTower"))
            {
                UserService.CheckFinishTutorial("Wave3AssignTower");
                UserService.CheckStartTutorial("Wave3CloseEdit");
            }

            ViewManager.MainMenuView.UpdateEditModeText();
        }

        public override void RefreshLanguage()
        {
            foreach (var view in List)
            {
                view.RefreshLanguage();
            }

            base.RefreshLanguage();
        }
    }
}
