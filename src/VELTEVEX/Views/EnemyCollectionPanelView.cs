/*
 * Builds the enemy collection screen. The first Init creates one cell per user enemy in four
 * grids, grouped by DisplayType and sorted by Order. Later Inits reuse those cells and only
 * resubscribe them. Each Init then recounts unlocked and total enemies per group, writes the
 * counters, and resets the layout's vertical position. Close clears every cell's subscriptions,
 * and the resubscribe on the next Init restores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using VELTEVEX.Services;
using Melsatra;
using DG.Tweening;

namespace VELTEVEX.Views
{
	public class EnemyCollectionPanelView : BaseTogglePanelView {
        public Text UnlockText;

        public Text CommonUnlockText;

        public Text HeroUnlockText;

        public Text SpecialUnlockText;

        public Text UltraUnlockText;

        public LayoutGroup CommonEnemyGrid;

        public LayoutGroup HeroEnemyGrid;

        public LayoutGroup SpecialEnemyGrid;

        public LayoutGroup UltraEnemyGrid;

        public GameObject EnemyCollectionElementPrefab;

        public List<EnemyCollectionElementView> CommonEnemyList = new List<EnemyCollectionElementView>();

        public List<EnemyCollectionElementView> HeroEnemyList = new List<EnemyCollectionElementView>();

        public List<EnemyCollectionElementView> SpecialEnemyList = new List<EnemyCollectionElementView>();

        public List<EnemyCollectionElementView> UltraEnemyList = new List<EnemyCollectionElementView>();

        /// <summary>
        /// Cells are created only once per panel instance and are kept in the four lists after
        /// that.
        /// </summary>
        private bool _inited = false;

        public void Init()
        {
            if (!_inited)
            {
                _inited = true;
                // Each group is picked by its exact DisplayType string, and the Ultra grid takes
                // "Knomes". An enemy whose DisplayType matches none of the four strings gets no
                // cell. ToList creates every cell at this point.
                CommonEnemyList = UserService.UserEnemyDict.Values.Where(x => { return x.Enemy.DisplayType == "Common"; }).OrderBy(x => { return x.Enemy.Order; }).Select(x => CreateElementView(x, CommonEnemyGrid.transform)).ToList();
                HeroEnemyList = UserService.UserEnemyDict.Values.Where(x => { return x.Enemy.DisplayType == "Hero"; }).OrderBy(x => { return x.Enemy.Order; }).Select(x => CreateElementView(x, HeroEnemyGrid.transform)).ToList();
                SpecialEnemyList = UserService.UserEnemyDict.Values.Where(x => { return x.Enemy.DisplayType == "Special"; }).OrderBy(x => { return x.Enemy.Order; }).Select(x => CreateElementView(x, SpecialEnemyGrid.transform)).ToList();
                UltraEnemyList = UserService.UserEnemyDict.Values.Where(x => { return x.Enemy.DisplayType == "Knomes"; }).OrderBy(x => { return x.Enemy.Order; }).Select(x => CreateElementView(x, UltraEnemyGrid.transform)).ToList();
            }
            else
            {
                // These cells lost their subscriptions in Close, so this restores the IsNew watch
                // and rereads the unlock state.
                foreach (var item in CommonEnemyList)
                {
                    item.Resubscribe();
                }

                foreach (var item in HeroEnemyList)
                {
                    item.Resubscribe();
                }

                foreach (var item in SpecialEnemyList)
                {
                    item.Resubscribe();
                }

                foreach (var item in UltraEnemyList)
                {
                    item.Resubscribe();
                }
            }

            // Counts are taken after Resubscribe, so they reflect the current unlock state. For
            // example, 3 unlocked out of 5 common cells gives "3/5".
            int commonUnlockedCount = CommonEnemyList.Count(x => x.UserEnemy.IsUnlocked);
            int heroUnlockedCount = HeroEnemyList.Count(x => x.UserEnemy.IsUnlocked);
            int specialUnlockedCount = SpecialEnemyList.Count(x => x.UserEnemy.IsUnlocked);
            int ultraUnlockedCount = UltraEnemyList.Count(x => x.UserEnemy.IsUnlocked);

            int commonTotalCount = CommonEnemyList.Count;
            int heroTotalCount = HeroEnemyList.Count;
            int specialTotalCount = SpecialEnemyList.Count;
            int ultraTotalCount = UltraEnemyList.Count;

            // The overall counter adds up only the Common, Hero and Special groups. Unlocked is
            // passed as argument 0 and total as argument 1 to the localized format string.
            UnlockText.text = string.Format(UserService.GetUIText("UnlockedText"), commonUnlockedCount + heroUnlockedCount + specialUnlockedCount, commonTotalCount + heroTotalCount + specialTotalCount);
            CommonUnlockText.text = string.Format("{0}/{1}", commonUnlockedCount, commonTotalCount);
            HeroUnlockText.text = string.Format("{0}/{1}", heroUnlockedCount, heroTotalCount);
            SpecialUnlockText.text = string.Format("{0}/{1}", specialUnlockedCount, specialTotalCount);
            UltraUnlockText.text = string.Format("{0}/{1}", ultraUnlockedCount, ultraTotalCount);

            // Uses the first VerticalLayoutGroup in the children and sets its anchored y to 0 on
            // every opening.
            RectTransform rt = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);

            RefreshLanguage();
        }

        /// <summary>
        /// Instantiates the prefab under the given grid. The scale is reset to 1 because SetParent
        /// keeps the world transform by default, which can change the local scale under a scaled
        /// parent. The cell is then initialised with its enemy.
        /// </summary>
        public EnemyCollectionElementView CreateElementView(UserEnemy userEnemy, Transform parent)
        {
            GameObject go = UnityEngine.Object.Instantiate(EnemyCollectionElementPrefab);
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
            var view = go.GetComponent<EnemyCollectionElementView>();
            view.Init(userEnemy);
            return view;
        }

        /// <summary>
        /// Drops each cell's subscriptions before the base close, which pairs with the Resubscribe
        /// loop in Init.
        /// </summary>
        public override void Close()
        {
            foreach (var item in CommonEnemyList)
            {
                item.ClearDisposables();
            }

            foreach (var item in HeroEnemyList)
            {
                item.ClearDisposables();
            }

            foreach (var item in SpecialEnemyList)
            {
                item.ClearDisposables();
            }

            foreach (var item in UltraEnemyList)
            {
                item.ClearDisposables();
            }

            base.Close();
        }

        /// <summary>
        /// Passes the language refresh to every cell in all four groups before refreshing the panel
        /// itself.
        /// </summary>
        public override void RefreshLanguage()
        {
            foreach (var item in CommonEnemyList)
            {
                item.RefreshLanguage();
            }

            foreach (var item in HeroEnemyList)
            {
                item.RefreshLanguage();
            }

            foreach (var item in SpecialEnemyList)
            {
                item.RefreshLanguage();
            }

            foreach (var item in UltraEnemyList)
            {
                item.RefreshLanguage();
            }

            base.RefreshLanguage();
        }
    }
}
