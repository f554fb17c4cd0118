/*
 * One cell of the enemy collection grid. It shows the enemy's icon, either a clickable button or a
 * lock depending on the unlock state, and a "new" marker. The marker follows IsNew through a weak
 * property subscription. Clicking the cell opens the detail panel for that enemy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
	public class EnemyCollectionElementView : BaseElementView {
        public Button EnemyButton;

        public Image EnemyIcon;

        public Image LockedIcon;

        public GameObject NewIcon;

        public UserEnemy UserEnemy { get; set; }

        public void Init(UserEnemy userEnemy)
        {
            UpdateScrollRect();

            UserEnemy = userEnemy;
            EnemyIcon.sprite = ViewManager.GetEnemySprite(UserEnemy);
            EnemyIcon.SetNativeSize();
            Resubscribe();
        }

        /// <summary>
        /// Unlock state is read only here and is not subscribed to. The collection panel calls this
        /// again each time it reopens, after Close cleared the subscriptions.
        /// </summary>
        public void Resubscribe()
        {
            EnemyButton.gameObject.SetActive(UserEnemy.IsUnlocked);
            LockedIcon.gameObject.SetActive(!UserEnemy.IsUnlocked);
            AddDisposable(PropertyWeakSubscription.Subscribe<UserEnemy, bool>(UserEnemy, () => UserEnemy.IsNew, OnIsNewChanged));
            // Sets the marker right away, before any change notification arrives.
            OnIsNewChanged();
        }

        public void OnIsNewChanged()
        {
            NewIcon.SetActive(UserEnemy.IsNew);
        }

        public void OnEnemyButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.EnemyDetailPanelView.Show();
            ViewManager.EnemyDetailPanelView.Init(UserEnemy);
        }
    }
}
