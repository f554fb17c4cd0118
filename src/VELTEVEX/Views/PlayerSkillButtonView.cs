/*
 * Shows one player skill as a button. Init binds a UserPlayerSkill and sets its cooldown sprite,
 * then weak subscriptions to IsUnlocked, Level and ActionType refresh the icon, the clickable
 * state and the timer setup. While the skill is Active or in Cooldown, Update counts the loaded
 * time down each frame, shows whole seconds rounded up, and calls UserService.UpdatePlayerSkill
 * when the time reaches zero. MainMenuView creates these buttons and drives their highlight and
 * block overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Melsatra;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    public class PlayerSkillButtonView : BaseUIView
    {
        public Button SkillButton;

        public UserPlayerSkill UserPlayerSkill { get; set; }

        public GameObject SkillBlock;

        public Image SkillIcon;
        public Image SkillCooldownIcon;

        public GameObject SkillHighlight;

        public Text ActionRemainTimeText;

        public ScaleObject ScaleObject;

        /// <summary>
        /// Seconds left in the current Active or Cooldown phase. OnActionTypeChanged loads it and
        /// Update counts it down.
        /// </summary>
        float _progressTime = 0f;


        public void Init(UserPlayerSkill userPlayerSkill)
        {
            UserPlayerSkill = userPlayerSkill;

            // Set only here, so later level changes swap SkillIcon but never this cooldown sprite.
            SkillCooldownIcon.sprite = ViewManager.IconAtlas.GetSprite(userPlayerSkill.PlayerSkill.Icon + "_2");
            SkillCooldownIcon.SetNativeSize();

            Resubscribe();
        }

        /// <summary>
        /// Each call registers three more disposables, then runs the three handlers once so the
        /// view matches the skill's current state.
        /// </summary>
        public void Resubscribe()
        {
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerSkill,
                                                            () => UserPlayerSkill.IsUnlocked,
                                                            OnUnlockedChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerSkill,
                                                            () => UserPlayerSkill.Level,
                                                            OnLevelChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerSkill,
                                                            () => UserPlayerSkill.ActionType,
                                                            OnActionTypeChanged));

            OnUnlockedChanged();
            OnLevelChanged();
            OnActionTypeChanged();
        }

        /// <summary>
        /// The block overlay and the timer text are exclusive here. OnActionTypeChanged also sets
        /// the timer text's visibility, so whichever runs last decides it.
        /// </summary>
        public void UpdateSkillBlock(bool blocked)
        {
            SkillBlock.gameObject.SetActive(blocked);
            ActionRemainTimeText.gameObject.SetActive(!blocked);

        }

        public void OnUnlockedChanged()
        {
            UpdatePlayerSkillIcon();
            UpdateSkillButtonEnabled();
        }

        public void OnLevelChanged()
        {
            UpdatePlayerSkillIcon();
        }

        /// <summary>
        /// Active loads Duration, empties the cooldown fill and enables ScaleObject. Cooldown loads
        /// CooldownTime and fills the icon fully. Idle clears the text. Afterwards Update changes
        /// only the timer text, never fillAmount.
        /// </summary>
        public void OnActionTypeChanged()
        {
            if (UserPlayerSkill.ActionType == PlayerSkillActionType.Active)
            {
                _progressTime = UserPlayerSkill.CurrentPlayerSkillUpgrade.Duration;
                SkillCooldownIcon.fillAmount = 0;
                ScaleObject.enabled = true;
            }
            else if (UserPlayerSkill.ActionType == PlayerSkillActionType.Cooldown)
            {
                _progressTime = UserPlayerSkill.CurrentPlayerSkillUpgrade.CooldownTime;
                SkillCooldownIcon.fillAmount = 1;
                ScaleObject.enabled = false;
            }
            else
            {
                ActionRemainTimeText.text = string.Empty;
                SkillCooldownIcon.fillAmount = 0;
                ScaleObject.enabled = false;
            }

            ActionRemainTimeText.gameObject.SetActive(UserPlayerSkill.ActionType != PlayerSkillActionType.Idle);

            UpdateSkillButtonEnabled();
        }

        /// <summary>
        /// A skill shows its own icon only when it is unlocked and its Level is above zero;
        /// otherwise the player_skill_locked sprite is used. SetNativeSize then resizes the image
        /// to whichever sprite was set.
        /// </summary>
        public void UpdatePlayerSkillIcon()
        {
            if (UserPlayerSkill.IsUnlocked && UserPlayerSkill.Level > 0)
            {
                SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(UserPlayerSkill.PlayerSkill.Icon);
            }
            else
            {
                SkillIcon.sprite = ViewManager.IconAtlas.GetSprite("player_skill_locked");
            }

            SkillIcon.SetNativeSize();
        }

        public void UpdateSkillButtonEnabled()
        {
            // Clicks are accepted only while the skill is idle, so it cannot be selected again
            // during its duration or cooldown.
            SkillButton.enabled = UserPlayerSkill.IsUnlocked && UserPlayerSkill.Level > 0 && UserPlayerSkill.ActionType == PlayerSkillActionType.Idle;
        }



        public void OnUserPlayerActionTypeChanged()
        {
            OnActionTypeChanged();
        }

        public void UpdateSkillHighlight(UserPlayerSkill userPlayerSkill)
        {
            SkillHighlight.SetActive(UserPlayerSkill == userPlayerSkill);
        }

        /// <summary>
        /// Ignored before the Wave2SkillBubble tutorial finishes and while the player animation is
        /// SkillCast. Tapping the already selected skill deselects it. Only the five AOE ids become
        /// selected; for any other id the click plays the sound and does nothing else.
        /// </summary>
        public void OnSkillButtonClick()
        {

            if (!UserService.IsTutorialFinished("Wave2SkillBubble"))
            {
                return;
            }

            if (ViewManager.MapView.GetPlayerAnimationName() == "SkillCast")
            {
                return;
            }
            SoundManager.PlayButtonGeneral();

            if (UserService.UserData.SelectedPlayerSkill == UserPlayerSkill)
            {
                UserService.SelectUserPlayerSkill(null);
                return;
            }

            switch (UserPlayerSkill.PlayerSkillId)
            {
                case PlayerSkillId.AOEDamage:
                case PlayerSkillId.AOEFreeze:
                case PlayerSkillId.AOESlow:
                case PlayerSkillId.AOEDefenceBreak:
                case PlayerSkillId.AOEIgnoreDefence:
                    UserService.SelectUserPlayerSkill(UserPlayerSkill);

                    if (UserService.IsTutorialStarted("Wave2SkillButton"))
                    {
                        UserService.CheckFinishTutorial("Wave2SkillButton");
                        UserService.CheckStartTutorial("Wave2SkillCast");
                    }
                    break;
            }



        }

        /// <summary>
        /// Time.deltaTime is scaled, so the countdown stops when Time.timeScale is zero. The shown
        /// value is (int)time + 1, so 2.3 seconds left shows 3 and 0.4 shows 1; 0 is never shown.
        /// </summary>
        public void Update()
        {

            if (UserPlayerSkill.ActionType == PlayerSkillActionType.Active)
            {
                _progressTime -= Time.deltaTime;

                if (_progressTime <= 0f)
                {
                    _progressTime = 0f;
                    ActionRemainTimeText.text = string.Empty;
                    UserService.UpdatePlayerSkill(UserPlayerSkill);
                }
                else
                {

                    ActionRemainTimeText.text = Converters.UnitTimerText((int)_progressTime + 1, true, 2);
                }

            }
            else if (UserPlayerSkill.ActionType == PlayerSkillActionType.Cooldown)
            {
                _progressTime -= Time.deltaTime;

                if (_progressTime <= 0f)
                {
                    _progressTime = 0f;
                    ActionRemainTimeText.text = string.Empty;
                    transform.localScale = Vector3.one;

                    // The end of a cooldown pulses the button to 1.03 and back, 0.12 seconds each
                    // way on unscaled time. The scale is reset to one first, so every pulse starts
                    // from the same size.
                    transform.DOScale(1.03f, 0.12f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
                    {
                        transform.DOScale(1f, 0.12f).SetEase(Ease.Linear).SetUpdate(true);
                    });

                    UserService.UpdatePlayerSkill(UserPlayerSkill);

                }
                else
                {
                    ActionRemainTimeText.text = Converters.UnitTimerText((int)_progressTime + 1, true, 2);
                }

            }


        }



    }

}
