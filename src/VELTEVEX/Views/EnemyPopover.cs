/*
 * Floating overlay that follows one enemy on screen. Each frame it maps the enemy container's
 * world position through the main camera's viewport into the UI camera's world space, and shows or
 * hides the defence and speed debuff icons. Outside the "WaveActive" action type it hides the
 * health bar and stops there. The health fill is set only through UpdateHealthBar calls.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class EnemyPopover : MonoBehaviour
    {
        private Camera _UICamera;

        public EnemyView EnemyView { get; set; }

        public GameObject HealthContainer;

        public Image HealthBar;

        public Image DefenceDebuffIcon;

        public Image SpeedDebuffIcon;

        private Vector3 _offsetPosition;

        private bool _disableHealthBar = false;

        private Vector3 _viewPosition;

        private Vector3 _uiPosition;

        /// <summary>
        /// Looks up the camera tagged "UICamera" on first use and caches it.
        /// </summary>
        public Camera UICamera
        {
            get
            {
                if (_UICamera == null)
                {
                    _UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
                }
                return _UICamera;
            }
        }

        public void SetDisableHealthBar(bool disable)
        {
            _disableHealthBar = disable;
            if (_disableHealthBar)
            {
                HealthContainer.SetActive(false);
            }
        }

        public void AssignEnemyView(EnemyView enemyView)
        {
            if (enemyView != null)
            {
                // Scale follows the main camera's aspect. At 0.5625 it is 640/0.5625/1136 ≈ 1.0,
                // and at 0.75 it is 853.3/1136 ≈ 0.75. Hero and ElementBoss enemies get their
                // overlay raised by 15 units.
                this.transform.localScale = Vector3.one * (640f / Camera.main.aspect) / 1136;
                _offsetPosition = (enemyView.Enemy.EnemyType == "Hero" || enemyView.Enemy.EnemyType == "ElementBoss") ? new Vector3(0, 15, 0) : Vector3.zero;
            }
            // A new assignment turns the health bar back on. Update runs at once so the position
            // is set before the next frame.
            _disableHealthBar = false;
            this.EnemyView = enemyView;
            this.Update();
        }

        public void Update()
        {
            if (EnemyView == null)
            {
                return;
            }

            // 战斗外情况
            if (EnemyView.UserService.UserData.ActionType != "WaveActive")
            {
                if (HealthContainer.activeSelf)
                {
                    HealthContainer.SetActive(false);
                }
                return;
            }

            // The viewport point is a normalized screen position, so converting it with the UI
            // camera places the overlay over the same spot on screen.
            _viewPosition = Camera.main.WorldToViewportPoint(EnemyView.EnemyContainer.transform.position);
            _uiPosition = UICamera.ViewportToWorldPoint(_viewPosition);
            this.transform.position = _uiPosition + _offsetPosition;

            // Icons are toggled only when their state differs, and they stay hidden once the enemy
            // is dead.
            bool shouldShowDefenceDebuff = EnemyView.DefenceDebuff > 0 && !EnemyView.IsDead();
            if (DefenceDebuffIcon.gameObject.activeSelf != shouldShowDefenceDebuff)
            {
                DefenceDebuffIcon.gameObject.SetActive(shouldShowDefenceDebuff);
            }
            bool shouldShowSpeedDebuff = EnemyView.SpeedDebuff > 0 && !EnemyView.IsDead();
            if (SpeedDebuffIcon.gameObject.activeSelf != shouldShowSpeedDebuff)
            {
                SpeedDebuffIcon.gameObject.SetActive(shouldShowSpeedDebuff);
            }

        }

        /// <summary>
        /// Returns early while the health bar is disabled.
        /// </summary>
        public void UpdateHealthBar(long health, long baseHealth)
        {
            if (_disableHealthBar)
            {
                HealthContainer.SetActive(false);
                return;
            }

            // The bar is shown only when health is strictly between 0 and the base value. For
            // example, 50 of 200 shows the bar at a fill of 0.25, while full or zero health hides
            // it.
            bool shouldShowHealth = health <= 0 || health >= baseHealth ? false : true;
            if (HealthContainer.activeSelf != shouldShowHealth)
            {
                HealthContainer.SetActive(shouldShowHealth);
            }

            HealthBar.fillAmount = (float)health / (float)baseHealth;
        }
    }
}
