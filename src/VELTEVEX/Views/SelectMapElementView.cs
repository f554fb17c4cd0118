/*
 * Drives one card in the map-selection list, pairing a normal map with a hard map. Init stores
 * both maps, sets the boss icon from the normal map, then calls Resubscribe. Resubscribe refreshes
 * the boss name, the clear marks and the lock state from current progress, and the panel calls it
 * again on later openings. Each button hands the chosen map id to the selection panel.
 */
using DG.Tweening;
using VELTEVEX.Business;
using UnityEngine;
using UnityEngine.UI;


namespace VELTEVEX.Views
{
    public class SelectMapElementView : BaseElementView
    {
        public UserMap NormalMap;
        public UserMap HardMap;

        public Image BossEnemyIcon;
        public Text BossEnemyText;

        public Button NormalMapButton;
        public Text NormalMapClearText;
        public GameObject NormalMapLockedContainer;

        public Button HardMapButton;
        public Text HardMapClearText;
        public GameObject HardMapLockedContainer;

        /// <summary>
        /// Both maps must be non-null, because the boss id is read from the normal map and
        /// Resubscribe reads both maps.
        /// </summary>
        public virtual void Init(UserMap normalMap, UserMap hardMap)
        {
            UpdateScrollRect();

            NormalMap = normalMap;
            HardMap = hardMap;
            // The boss icon is optional on the prefab, but the boss text and the other fields are
            // not.
            if (BossEnemyIcon != null)
            {
                BossEnemyIcon.sprite = ViewManager.CharacterAtlas.GetSprite("enemy_" + NormalMap.Map.BossEnemyId);
                BossEnemyIcon.SetNativeSize();
            }

            Resubscribe();
        }
        public virtual void Resubscribe()
        {
            BossEnemyText.text = UserService.GetEnemyText("Name", NormalMap.Map.BossEnemyId);

            NormalMapClearText.gameObject.SetActive(NormalMap.CompleteCount > 0);
            HardMapClearText.gameObject.SetActive(HardMap.CompleteCount > 0);

            // A map is playable when it has no unlock map (id 0) or its unlock map is completed at
            // least once. For example, UnlockMapId 5 whose map has CompleteCount 0 hides the
            // button.
            NormalMapButton.gameObject.SetActive(NormalMap.Map.UnlockMapId == 0 || UserService.GetUserMap(NormalMap.Map.UnlockMapId).CompleteCount > 0);
            HardMapButton.gameObject.SetActive(HardMap.Map.UnlockMapId == 0 || UserService.GetUserMap(HardMap.Map.UnlockMapId).CompleteCount > 0);

            // The lock overlays mirror the button states, so they must be set after the buttons
            // above.
            NormalMapLockedContainer.gameObject.SetActive(!NormalMapButton.gameObject.activeSelf);
            HardMapLockedContainer.gameObject.SetActive(!HardMapButton.gameObject.activeSelf);
        }

        public virtual void OnNormalMapButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.SelectMapPanelView.SelectMap(NormalMap.MapId);

        }
        public virtual void OnHardMapButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.SelectMapPanelView.SelectMap(HardMap.MapId);
        }

        public override void RefreshLanguage()
        {
            base.RefreshLanguage();
        }
    }
}
