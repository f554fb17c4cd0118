/*
 * Map-selection row that hides the clear texts and adds ranking buttons for the normal and hard
 * map. Resubscribe runs the base logic first and then shows each ranking button only for an
 * unlocked map that has been completed at least once. Map button clicks run the base behaviour and
 * then refresh the HUD's power-stone container. Ranking clicks open the leaderboard for that map.
 */
using VELTEVEX.Business;
using Melsatra;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class SelectElementsMapElementView : SelectMapElementView
    {
        public GameObject BtnNormalRanking;
        public GameObject BtnHardRanking;

        public override void Init(UserMap normalMap, UserMap hardMap)
        {
            base.Init(normalMap, hardMap);
        }

        public override void Resubscribe()
        {
            base.Resubscribe();

            NormalMapClearText.gameObject.SetActive(false);
            HardMapClearText.gameObject.SetActive(false);
            // Must run after base.Resubscribe, because it reads the locked containers as the base
            // class has just set them.
            UpdateRankButton();
        }

        private void UpdateRankButton()
        {
            // For example, an unlocked map with CompleteCount 0 shows no ranking button until it
            // is cleared once.
            BtnNormalRanking.gameObject.SetActive(!NormalMapLockedContainer.gameObject.activeSelf && NormalMap.CompleteCount > 0);
            BtnHardRanking.gameObject.SetActive(!HardMapLockedContainer.gameObject.activeSelf && HardMap.CompleteCount > 0);
        }

        public override void OnNormalMapButtonClick()
        {
            base.OnNormalMapButtonClick();

            // The HUD refresh follows the base click so it reflects the newly chosen map.
            ViewManager.HUDView.UpdatePowerStoneContianer();
        }

        public override void OnHardMapButtonClick()
        {
            base.OnHardMapButtonClick();

            ViewManager.HUDView.UpdatePowerStoneContianer();
        }

        public void OnBtnNormalRankClick()
        {
            ViewManager.LeaderboardPanelView.Show();
            // Show is called before Init, the same order the other panels here use.
            ViewManager.LeaderboardPanelView.Init(NormalMap.Map);
        }

        public void OnBtnHardRankClick()
        {
            ViewManager.LeaderboardPanelView.Show();
            ViewManager.LeaderboardPanelView.Init(HardMap.Map);
        }
    }
}
