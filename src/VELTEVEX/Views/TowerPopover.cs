/*
 * Places a popover over a tower on the map and holds its idle animation, epiphany effect, upgrade
 * controls and remove button. AssignTowerView sizes the popover for the screen aspect and moves it
 * from the tower's position on the main camera to the same viewport spot on the UI camera. Button
 * clicks are forwarded to the TowerView assigned there, so AssignTowerView must run before either
 * click handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    public class TowerPopover : MonoBehaviour
    {
        public TowerAnimator TowerIdleAnimator;
        public TowerBuffAnimator TowerBuffAnimator;
        public Image EmptySlotFrame, LockedSprite;

        public TowerView TowerView { get; set; }

        public Text TowerLevelText;
        public Button UpgradeButton;
        public Image UpgradeCostIcon;
        public Text UpgradeCostText;
        public Image UpgradeBackground;

        public Text LevelMaxText;
        public GameObject MaxContainer;

        public Button RemoveButton;
        public Text RemoveText;

        public ParticleSystem EpiphanyEffect;

        public void AssignTowerView(TowerView towerView)
        {
            // Scales relative to a 640x1136 reference. At aspect 640/1136 the scale is 1, and at
            // aspect 0.75 it is (640/0.75)/1136, about 0.75.
            transform.localScale = Vector3.one * (640f / Camera.main.aspect) / 1136f;

            TowerView = towerView;
            
            TowerBuffAnimator.Init(string.Empty, string.Empty);

            var mainPoint = Camera.main.WorldToViewportPoint(TowerView.transform.position);
            transform.position = UICamera.ViewportToWorldPoint(mainPoint);

            EpiphanyEffect.gameObject.SetActive(false);

            // The remove button starts hidden on each assignment and is shown only through
            // UpdateRemoveButton.
            UpdateRemoveButton(false);
        }

        private Camera _UICamera;
        public Camera UICamera { 
            get {
                // Looked up by the "UICamera" tag on first use and cached. The lookup repeats if
                // the cached camera has been destroyed.
                if (_UICamera == null) {
                    _UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
                }
                return _UICamera;
            }
        }

        public void InitTowerIdleAnimator(UserTower userTower)
        {
            // A null tower hides both the idle animator and the epiphany effect, as for an empty
            // slot.
            if (userTower == null) {
                TowerIdleAnimator.gameObject.SetActive(false);
                EpiphanyEffect.gameObject.SetActive(false);
            } else {
                TowerIdleAnimator.gameObject.SetActive(true);
                TowerIdleAnimator.Init(userTower.TowerId, "IdleUI", userTower.IsEpiphany);
                EpiphanyEffect.gameObject.SetActive(userTower.IsEpiphany);
            }

        }

        public void UpdateRemoveButton(bool show)
        {
            RemoveButton.gameObject.SetActive(show);
        }
        
        public void OnUpgradeButtonClick()
        {
            if (!TowerView.OnUpgradeButtonClick()) {
                UpgradeButton.GetComponent<HoldPressButton>().OnPointerUp(null); // fire event to stop holding down the button
            }
        }

        public void OnRemoveButtonClick()
        {
            TowerView.OnRemoveButtonClick();
        }
    }
}
