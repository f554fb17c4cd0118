/*
 * Builds the scrollable list of player-skill rows and keeps the rows in step with currency and
 * language. The first Init creates one row per enabled skill, sorted by PlayerSkill.Order. Later
 * Init calls reuse those rows and Resubscribe each one, since Close cleared their subscriptions.
 * Every Init subscribes to orb, coin and gem changes and forwards them to all rows, then enables
 * scrolling 0.1 s later depending on tutorial progress.
 */
using VELTEVEX.Business;
using Melsatra;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace VELTEVEX.Views
{
    public class PlayerSkillPanelView : BaseTogglePanelView
    {
        /// <summary>
        /// Rows in display order; the list is replaced only on the first Init.
        /// </summary>
        public List<PlayerSkillElementView> List = new List<PlayerSkillElementView>();
        public LayoutGroup PlayerSkillElementGrid;
        public GameObject SkillElementPrefab;

        private bool _inited = false;
        private ToggleScrollRect _scrollRect;

        public void Init()
        {
            if (!_inited)
            {
                _inited = true;
                // Disabled skills never get a row, and the rest are ordered by ascending Order.
                var userPlayerSkillList = UserService.UserPlayerSkillList.Where((x) => !x.PlayerSkill.Disabled).OrderBy(x => x.PlayerSkill.Order);
                List = userPlayerSkillList.Select(x => CreateElementView(x, PlayerSkillElementGrid)).ToList();
            }
            else
            {
                foreach (var elementView in List)
                {
                    elementView.Resubscribe();
                }
            }

            // Scrolls the content back to the top on every open; this needs a VerticalLayoutGroup
            // somewhere under the panel.
            var rect = this.GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, 0);

            AddDisposable(UserService.UserData.SubscribeProperty(() => UserService.UserData.UserOrb, OnCurrencyChanged));
            AddDisposable(UserService.UserData.SubscribeProperty(() => UserService.UserData.UserCoin, OnCurrencyChanged));
            AddDisposable(UserService.UserData.SubscribeProperty(() => UserService.UserData.UserGem, OnCurrencyChanged));

            OnCurrencyChanged();
            RefreshLanguage();
            // Invoke finds the method by its name string, so renaming EnableScrollRect would
            // silently stop this call.
            Invoke("EnableScrollRect", 0.1f);
        }

        public void EnableScrollRect()
        {
            _scrollRect = this.GetComponentInChildren<ToggleScrollRect>();
            // Scrolling is allowed before the coin-bubble tutorial finishes and again after the
            // close-menu tutorial finishes. It is locked only between the two, which is while the
            // skill-upgrade tutorial steps run.
            _scrollRect.enabled = !UserService.IsTutorialFinished(TutorialName.UpgradeSkillCoinBubble) || UserService.IsTutorialFinished(TutorialName.UpgradeSkillCloseMenu);
        }

        public PlayerSkillElementView CreateElementView(UserPlayerSkill userPlayerSkill, LayoutGroup parent)
        {
            // The new row is parented under the grid and its local scale reset to one, because
            // SetParent keeps the world transform by default and can change the local scale.
            var newObject = Instantiate(SkillElementPrefab);
            newObject.transform.SetParent(parent.transform);
            newObject.transform.localScale = Vector3.one;

            var elementView = newObject.GetComponent<PlayerSkillElementView>();
            elementView.Init(userPlayerSkill);
            return elementView;
        }

        public void OnCurrencyChanged()
        {
            foreach (var elementView in List)
            {
                elementView.OnCurrencyChanged();
            }
        }

        /// <summary>
        /// Clears the panel's currency subscriptions and every row's subscriptions; this is why a
        /// later Init must Resubscribe the rows.
        /// </summary>
        public override void Close()
        {
            ClearDisposables();
            foreach (var elementView in List)
            {
                elementView.ClearDisposables();
            }

            base.Close();
        }

        /// <summary>
        /// Each row redraws its localized text before the base panel refreshes its own.
        /// </summary>
        public override void RefreshLanguage()
        {
            foreach (var elementView in List)
            {
                elementView.RefreshLanguage();
            }

            base.RefreshLanguage();
        }
    }
}
