/*
 * Refines the base map card: after the base refresh it replaces the boss name with a fixed UI text
 * and shows at most one bottom marker.
 */
using DG.Tweening;
using VELTEVEX.Business;
using UnityEngine;
using UnityEngine.UI;


namespace VELTEVEX.Views
{
    public class SelectInsaneMapElementView : SelectMapElementView
    {
        public GameObject NormalMapBottom;
        public GameObject HardMapBottom;
        public override void Resubscribe()
        {
            base.Resubscribe();

            BossEnemyText.text = UserService.GetUIText("SelectMapPanelText2");

            NormalMapBottom.gameObject.SetActive(NormalMap.CompleteCount == 0);
            // The hard marker shows only once the normal map is cleared and the hard map is not.
            HardMapBottom.gameObject.SetActive(!NormalMapBottom.gameObject.activeSelf && HardMap.CompleteCount == 0);
        }

    }
}
