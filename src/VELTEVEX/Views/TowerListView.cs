/*
 * Owns a TowerView for every user tower slot and passes calls on to each of them.
 * UpdateTowerViewList builds one view per slot under the map's slot transform at the same index,
 * optionally after destroying the old views and removing every tower from the user service. Buffs
 * are refreshed only after all views exist, and the coin subscription is renewed last, so
 * edit-mode upgrade buttons follow the user's coins.
 */
using UnityEngine;
using Melsatra;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    public class TowerListView : BaseView
    {
        public GameObject TowerViewPrefab;

        public List<TowerView> TowerViewList = new List<TowerView>();

        public void Init()
        {
            UpdateTowerViewList(false);
        }

        public void UpdateTowerViewList(bool clearTower)
        {
            if (clearTower)
            {
                foreach (var towerView in TowerViewList)
                {
                    Object.Destroy(towerView.gameObject);
                }
                TowerViewList.Clear();
                UserService.RemoveAllTower();
            }

            // spawn tower according to user tower slot
            int count = 0;
            foreach (UserTowerSlot userTowerSlot in UserService.UserTowerSlotList)
            {
                // Slot i is placed under MapView.TowerSlotList[i], so the map needs at least as
                // many slot transforms as there are user slots.
                CreateTowerView(userTowerSlot, ViewManager.MapView.TowerSlotList[count]);
                count++;
            }

            // update tower buff
            foreach (var towerView in TowerViewList)
            {
                // Buffs are updated only after the loop above, once every slot has its view.
                towerView.UpdateBuffTower();
            }
            RefreshTowerBuff();

            Resubscribe();
        }

        public void Resubscribe()
        {
            ClearDisposables();
            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData, () => UserService.UserData.UserCoin, OnUserCoinChanged));
            // Called once directly so the buttons match the current coins without waiting for a
            // change.
            OnUserCoinChanged();
        }

        public void OnUserCoinChanged()
        {
            // Upgrade buttons are updated only in edit mode; coin changes at other times are
            // ignored.
            if (ViewManager.IsEditMode)
            {
                foreach (var towerView in TowerViewList)
                {
                    towerView.UpdateUpgradeButton();
                }
            }
        }

        public TowerView CreateTowerView(UserTowerSlot userTowerSlot, Transform parent)
        {
            GameObject tower = Instantiate(TowerViewPrefab);
            tower.transform.SetParent(parent);
            // Zero local position and unit scale, set after parenting, put the tower exactly on
            // its slot.
            tower.transform.localPosition = Vector3.zero;
            tower.transform.localScale = Vector3.one;

            TowerView towerView = tower.GetComponent<TowerView>();
            towerView.Init(userTowerSlot);
            TowerViewList.Add(towerView);
            return towerView;
        }

        public void ShowTowerPopover(bool show)
        {
            foreach (var towerView in TowerViewList)
            {
                towerView.ShowTowerPopover(show);
            }
        }

        public void UpdateBuffFrame(UserTower buffTower)
        {
            foreach (var towerView in TowerViewList)
            {
                towerView.UpdateBuffFrame(buffTower);
            }
        }

        public void TowerClearTargetAndDebuff()
        {
            foreach (var towerView in TowerViewList)
            {
                towerView.ClearTarget();
                towerView.ClearDebuff();
            }
        }

        public void TakeEnemySkillAllTower(EnemySkill enemySkill)
        {
            foreach (var towerView in TowerViewList)
            {
                // Slots without a UserTower are skipped.
                if (towerView.UserTower != null)
                {
                    towerView.TakeEnemySkill(enemySkill);
                }
            }
        }

        public void RefreshTowerBuff()
        {
            foreach (var towerView in TowerViewList)
            {
                towerView.RefreshTowerBuff();
            }
        }
    }
}
