/*
 * Sets up the player character's Spine animation and speech popover, and turns the player's
 * animation events into map actions. Init must run before ShowSmirkBubble, because the bubble
 * belongs to the popover that Init spawns.
 */
using DG.Tweening;
using VELTEVEX.Business;
using UnityEngine;

namespace VELTEVEX.Views
{
    public class PlayerView : BaseView
    {
        public PlayerAnimator PlayerAnimator;

        PlayerPopover _playerPopover;

        public void Init()
        {
            PlayerAnimator.InitWithAnimation("Idle");
            // Until the Wave3LikeBubble tutorial step is finished, the plain idle is replaced by a
            // chest intro that ends in a looping Idle.
            if (UserService.IsTutorialFinished(TutorialStepTypes.Wave3LikeBubble) == false)
            {
                PlayerAnimator.StopAnimation();
                PlayerAnimator.PlayAnimation("ChestTransitionIn");
                PlayerAnimator.AppendAnimation("ChestThrow");
                PlayerAnimator.AppendAnimation("Idle", true);
            }
            PlayerAnimator.FlipAnimation(true);
            // Spine events raised by these clips arrive in OnPlayerAnimatorEvent.
            PlayerAnimator.SetEventCallback(OnPlayerAnimatorEvent);

            _playerPopover = PopoverManager.SpawnPlayerPopover();
            _playerPopover.AssignPlayerView(this);
        }

        public void ShowSmirkBubble()
        {
            StartCoroutine(SmirkBubbleAnimation());
        }

        public System.Collections.IEnumerator SmirkBubbleAnimation()
        {
            _playerPopover.SmirkBubble.alpha = 0;
            _playerPopover.SmirkBubble.transform.localScale = Vector3.one * 0.5f;
            // SetUpdate(true) runs the tweens on unscaled time, but the WaitForSeconds waits use
            // scaled time, so the wave completes only as game time passes: 2 s on screen, then 0.5
            // s after the fade-out starts.
            _playerPopover.SmirkBubble.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
            _playerPopover.SmirkBubble.DOFade(1, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
            SoundManager.Play("sfx_emoji");
            yield return new WaitForSeconds(2);
            _playerPopover.SmirkBubble.transform.DOScale(0.5f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
            _playerPopover.SmirkBubble.DOFade(0, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
            yield return new WaitForSeconds(0.5f);
            UserService.CompleteWave();
        }

        /// <summary>
        /// skill_attack hands the player skill to the map; chest_throw starts the map's chest
        /// animation, plays its sound and checks the Wave1Bubble tutorial.
        /// </summary>
        public void OnPlayerAnimatorEvent(string eventName)
        {
            switch (eventName)
            {
                case "skill_attack":
                    ViewManager.MapView.CastPlayerSkill();
                    break;
                case "chest_throw":
                    ViewManager.MapView.PlayTreasureChestAnimation("TransitionIn");
                    SoundManager.Play("sfx_place_treasure_box");
                    UserService.CheckStartTutorial(TutorialStepTypes.Wave1Bubble);
                    break;
            }
        }

        public void OnDestroy()
        {
            ClearDisposables();
        }
    }
}
