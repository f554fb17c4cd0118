/*
 * Detail page for one enemy. Init fills the animator, the texts and the active-skill block from
 * the given UserEnemy. It shows the Prev and Next buttons only when more than one enemy is
 * unlocked, then calls UserService.ReadUserEnemy. Prev and Next rerun Init with the neighbouring
 * enemy that UserService returns, so a single panel instance steps through the enemies.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using Melsatra;

namespace VELTEVEX.Views
{
	public class EnemyDetailPanelView : BasePanelView {
        public Image EnemyIcon;

        public EnemyAnimator EnemyAnimator;

        public Text EnemyNameText;

        public Text EnemyTypeText;

        public Text EnemyDescriptionText;

        public Text HealthText;

        public Text DefenceText;

        public Text MovementSpeedText;

        public GameObject ActiveSkillContainer;

        public GameObject NoActiveSkillContainer;

        public GameObject PassiveSkillContainer;

        public GameObject NoPassiveSkillContainer;

        public Image ActiveSkillIcon;

        public Text ActiveSkillNameText;

        public Text ActiveSkillDescriptionText;

        public Image PassiveSkillIcon;

        public Text PassiveSkillNameText;

        public Text PassiveSkillDescriptionText;

        public Button PrevButton;

        public Button NextButton;

        public UserEnemy UserEnemy { get; set; }

        public void Init(UserEnemy userEnemy)
        {
            // Init is called again for each Prev or Next step and from the collection cells, so
            // earlier subscriptions are cleared first.
            ClearDisposables();

            UserEnemy = userEnemy;

            EnemyAnimator.Init(UserEnemy.EnemyId, "IdleUI", true);
            // Enemies whose EnemyType is "Hero" are drawn at 0.8 scale, and all others at 1.
            EnemyAnimator.transform.localScale = UserEnemy.Enemy.EnemyType == "Hero" ? Vector3.one * 0.8f : Vector3.one;

            EnemyNameText.text = UserService.GetEnemyText("Name", UserEnemy.EnemyId);
            EnemyTypeText.text = UserService.GetUIText(UserEnemy.Enemy.EnemyType + "EnemyText");
            // Fallback when no UI text exists for the type key. MiddleLong, StaticHero and
            // ElementBoss map to "HeroEnemyText", and every other type maps to "SmallEnemyText".
            // For example, "ElementBoss" first tries "ElementBossEnemyText", and if that is empty
            // it uses "HeroEnemyText".
            if (string.IsNullOrEmpty(EnemyTypeText.text))
            {
                string type = "Small";

                if (UserEnemy.Enemy.EnemyType == "SmallExplode")
                {
                    type = "Small";
                }
                else if (UserEnemy.Enemy.EnemyType == "MiddleLong" || UserEnemy.Enemy.EnemyType == "StaticHero" || UserEnemy.Enemy.EnemyType == "ElementBoss")
                {
                    type = "Hero";
                }
                EnemyTypeText.text = UserService.GetUIText(type + "EnemyText");
            }
            EnemyDescriptionText.text = UserService.GetEnemyText("Description", UserEnemy.EnemyId);
            HealthText.text = UserService.GetEnemyText("HealthText", UserEnemy.EnemyId);
            DefenceText.text = UserService.GetEnemyText("DefenceText", UserEnemy.EnemyId);
            MovementSpeedText.text = UserService.GetEnemyText("MovementSpeedText", UserEnemy.EnemyId);
            // Exactly one of the two active-skill containers is shown, depending on whether
            // EnemySkill is null.
            ActiveSkillContainer.SetActive(UserEnemy.Enemy.EnemySkill != null);
            NoActiveSkillContainer.SetActive(UserEnemy.Enemy.EnemySkill == null);


            // The icon comes from the shared IconAtlas, while the skill name and description are
            // looked up by EnemyId.
            if (UserEnemy.Enemy.EnemySkill != null)
            {
                ActiveSkillIcon.sprite = ViewManager.IconAtlas.GetSprite(UserEnemy.Enemy.EnemySkill.Icon);
                ActiveSkillNameText.text = UserService.GetEnemyText("EnemySkillName", UserEnemy.Enemy.EnemyId);
                ActiveSkillDescriptionText.text = UserService.GetEnemyText("EnemySkillDescription", UserEnemy.Enemy.EnemyId);
            }

            // Counts unlocked enemies across every group. With 0 or 1 unlocked there is nothing to
            // step to, so both buttons are hidden.
            if (UserService.UserEnemyDict.Values.Count(x => x.IsUnlocked) <= 1)
            {
                PrevButton.gameObject.SetActive(false);
                NextButton.gameObject.SetActive(false);
            }
            else
            {
                PrevButton.gameObject.SetActive(true);
                NextButton.gameObject.SetActive(true);
            }

            UserService.ReadUserEnemy(UserEnemy);

            RefreshLanguage();
        }

        /// <summary>
        /// Moves to the enemy that UserService.GetPrevEnemy returns for the current one.
        /// </summary>
        public void OnPrevButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ClearDisposables();
            Init(UserService.GetPrevEnemy(UserEnemy));
        }

        /// <summary>
        /// Moves to the enemy that UserService.GetNextEnemy returns for the current one.
        /// </summary>
        public void OnNextButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ClearDisposables();
            Init(UserService.GetNextEnemy(UserEnemy));
        }

        public override void Close()
        {
            ClearDisposables();
            base.Close();
        }
    }
}
