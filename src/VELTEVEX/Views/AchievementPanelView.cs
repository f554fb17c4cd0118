/*
 * Lists the player's achievements in a scrolling grid. Init builds the rows once and on later
 * openings only resubscribes them. It then scrolls to the first row with a collectible reward, or
 * back to the top if there is none. Close drops every row's subscriptions so the next Init can add
 * them again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using VELTEVEX.Managers;

namespace VELTEVEX.Views
{
    public class AchievementPanelView : BasePausePanelView
    {
        public List<AchievementElementView> List = new List<AchievementElementView>(); // Elements VIEW LIST

        public LayoutGroup AchievementElementGrid;
        public GameObject AchievementElementPrefab;

        private bool _inited;

        public void Init()
        {
            if (!_inited) // Init data first time
            {
                _inited = true;
                // Achievements whose definition is missing get no row.
                List = UserService.UserAchievementList.Where(x => x.Achievement != null).Select(x => CreateElementView(x)).ToList();
            }
            else // Subscription refresh
            {
                foreach (var achievementElementView in List)
                {
                    achievementElementView.Resubscribe();
                }
            }

            var scrolled = false;
            foreach (var achievementElementView in List)
            {
                // Each row's UpdateDisplay sets its reward button's visibility, so the first
                // visible button marks the first collectible achievement.
                if (achievementElementView.RewardButton.gameObject.activeSelf)
                {
                    achievementElementView.ScrollToPosition();
                    scrolled = true;
                    break;
                }
            }

            if (!scrolled)
            {
                // With nothing to collect, the content returns to the top.
                var content = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);
            }

            RefreshLanguage();
        }

        public AchievementElementView CreateElementView(UserAchievement userAchievement)
        {
            var go = Instantiate(AchievementElementPrefab);
            go.transform.SetParent(AchievementElementGrid.transform);
            // SetParent keeps the world scale by adjusting localScale, so it is set back to one to
            // match the grid.
            go.transform.localScale = Vector3.one;
            var achievementElementView = go.GetComponent<AchievementElementView>();
            achievementElementView.Init(userAchievement);
            return achievementElementView;
        }

        public override void Close()
        {
            foreach (var achievementElementView in List)
            {
                // Unsubscribing here pairs with the Resubscribe calls in the next Init.
                achievementElementView.ClearDisposables();
            }

            base.Close();
        }
    
        public override void RefreshLanguage()
        {
            foreach (var achievementElementView in List)
            {
                achievementElementView.RefreshLanguage();
			}

			base.RefreshLanguage();
        }
    }
}
