/*
 * Plays one tutorial step from a prefab. Init hides the hand, bubble and light bulb; StartTutorial
 * then waits the start delay, fades the hand in, runs the step chosen by tutorial name, and loops
 * the hand's click animation. Bubble and light bulb steps place a popover over the player and mark
 * the tutorial finished once its animation ends. Tower slot steps only place the popover over a
 * tower, and finish when CheckFinishTutorial is called elsewhere, for example by
 * OnContinueButtonClick. All waits use real time and all tweens ignore time scale, so steps keep
 * running while the game is paused.
 */
using System.Collections;
using DG.Tweening;
using VELTEVEX.Business;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views  {
    public class TutorialView : BaseUIView {
        public float TutorialStartDelay;
        /// <summary>
        /// Found by the UICamera tag on first use, then cached.
        /// </summary>
        private Camera _UICamera;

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

        public GameObject PreStartBlocker;
        public SkeletonGraphic TutorialHand;
        public GameObject Popover;
        public CanvasGroup PopoverBubble;
        public Image PopoverLightBulb;

        /// <summary>
        /// Gate for the continue button; it starts true.
        /// </summary>
        private bool _enableContinue = true;
        
        
        private string _tutorialName;
        public void Init(string tutorialName)
        {
            _tutorialName = tutorialName;
            // Each optional part starts fully transparent, so the delayed fade-in in StartTutorial
            // is the first thing shown.
            if (TutorialHand != null)
                TutorialHand.color = new Color(1, 1, 1, 0);
            if (PopoverBubble != null)
                PopoverBubble.alpha = 0;
            if (PopoverLightBulb != null)
                PopoverLightBulb.color = new Color(1, 1, 1, 0);
            
            StartCoroutine(StartTutorial());
        }

        public IEnumerator StartTutorial()
        {
            // A real-time wait, so the delay elapses even while the game is paused, as in the
            // Wave2ExclamationBubble step.
            yield return new WaitForSecondsRealtime(TutorialStartDelay);
            if(PreStartBlocker != null)
                PreStartBlocker.gameObject.SetActive(false);
            if (TutorialHand != null)
                TutorialHand.DOColor(new Color(1, 1, 1, 1), .2f).SetUpdate(true);
            
            // Names with no case here only get the hand fade and the click loop.
            switch(_tutorialName)
            {
                case "Wave1Bubble":
                case "Wave2Bubble":
                case "Wave3Bubble":
                    SoundManager.Play("sfx_tutorial_bubble");
                    ViewManager.MapView.PlayPlayerAnimation("Exclaim");
                    ShowPlayerPopover();
                    break;
                case "UpgradeSkillCoinBubble":
                    SoundManager.Play("sfx_tutorial_bubble");
                    ViewManager.MapView.ResetYawnCountdown();
                    ViewManager.MapView.LoopPlayerAnimation("Idle");
                    ViewManager.MapView.PlayPlayerAnimation("Exclaim");
                    ShowPlayerPopover();
                    // Gives coins equal to the cost of the next AOEDamage upgrade.
                    UserService.EarnCoin(UserService.GetUserPlayerSkill(PlayerSkillId.AOEDamage).NextPlayerSkillUpgrade.UpgradeCurrencyAmount);
                    break;
                case "Wave1OrbBubble":
                case "Wave2SkillBubble":
                case "Wave2UpgradeBubble":
                case "UpgradeSkillBubble":
                    SoundManager.Play("sfx_tutorial_solution");
                    ViewManager.MapView.PlayPlayerAnimation("Explain");
                    ShowPlayerPopover();
                    break;
                case "Wave3OrbBubble":
                    SoundManager.Play("sfx_tutorial_solution");
                    ViewManager.MapView.PlayPlayerAnimation("Explain");
                    ShowPlayerPopover();
                    break;
                case "Wave1LightBulb":
                case "Wave2LightBulb":
                case "Wave3LightBulb":
                case "Wave2SkillLightBulb":
                case "UpgradeSkillLightBulb":
                    ViewManager.MapView.PlayPlayerAnimation("Idea");
                    ShowPlayerPopover();
                    break;
                case "Wave2ExclamationBubble":
                    SoundManager.Play("sfx_tutorial_bubble");
                    // The game pauses before the popover plays; the real-time waits below keep the
                    // animation going.
                    ViewManager.PauseGame();
                    ViewManager.MapView.PlayPlayerAnimation("Exclaim");
                    ShowPlayerPopover();
                    break;
                case "Wave1LikeBubble":
                case "Wave2LikeBubble":
                case "Wave3LikeBubble":
                case "UpgradeSkillLikeBubble":
                    SoundManager.Play("sfx_emoji");
                    
                    ViewManager.MapView.PlayPlayerAnimation("Explain");
                    ShowPlayerPopover();
                    break;
                case "Wave1RestoreObstacle":
                    ViewManager.MapView.PlayPlayerAnimation("SkillCast");
                    // Runs as its own coroutine, which also finishes this tutorial and starts
                    // Wave1OrbBubble.
                    StartCoroutine(RestoreAllObstacles());
                    break;
                case "Wave1SelectTowerSlot":
                case "Wave2UpgradeButton":
                    // Slot numbers are 1-based: 5 targets TowerViewList[4].
                    UpdateTutorialPosition(5);
                    break;
                case "Wave3SelectTowerSlot":
                    UpdateTutorialPosition(2);
                    break;
                case "Wave2SkillCast":
                    UpdateTutorialPosition(7);
                    break;
            }
            
            yield return new WaitForSecondsRealtime(.2f);
            
            // Starts 0.2 s after the step, looping the Click animation on track 0.
            if (TutorialHand != null)
                TutorialHand.AnimationState.SetAnimation(0, "Click", true);
        }

        public void ShowPlayerPopover()
        {
            // Scale is 640 divided by the main camera's aspect, then by 1136: an aspect of 0.5625
            // gives about 1.0, and 0.75 gives about 0.75.
            Popover.transform.localScale = Vector3.one * 640 / ViewManager.MapView.MainCamera.aspect / 1136;
            // The player's world position goes to viewport coordinates through the map camera,
            // then back to world through the UI camera, so the popover sits over the player on
            // screen. The viewport z is reused as the depth for the UI camera.
            Vector3 viewPos = ViewManager.MapView.MainCamera.WorldToViewportPoint(ViewManager.MapView.PlayerView.transform.position);
            Popover.transform.position = UICamera.ViewportToWorldPoint(viewPos);
            StartCoroutine(PlayerPopoverAnimation());
        }

        public IEnumerator PlayerPopoverAnimation()
        {
            // Bubble phase: grow from half size and fade in over 0.4 s, hold 1.6 s, shrink and
            // fade out, then wait 1.5 s, about 3.1 s in all.
            if (PopoverBubble != null)
            {
                PopoverBubble.transform.localScale = Vector3.one * .5f;
                PopoverBubble.transform.DOScale(1, .4f).SetEase(Ease.OutBack).SetUpdate(true);
                PopoverBubble.DOFade(1, .4f).SetEase(Ease.OutBack).SetUpdate(true);
                yield return new WaitForSecondsRealtime(1.6f);
                PopoverBubble.transform.DOScale(.5f, .4f).SetEase(Ease.OutBack).SetUpdate(true);
                PopoverBubble.DOFade(0, .4f).SetEase(Ease.OutBack).SetUpdate(true);
                yield return new WaitForSecondsRealtime(1.5f);
            }

            if (PopoverLightBulb != null)
            {
                // Bulb phase: after 0.4 s it fades in, flickers off and on twice at 0.1 s steps,
                // stays lit 1.2 s and fades out, about 2.4 s. With both parts, the tutorial
                // finishes about 5.5 s after the popover starts.
                yield return new WaitForSecondsRealtime(.4f);
                SoundManager.Play("sfx_tutorial_light_bulb");
                PopoverLightBulb.DOFade(1, .3f).SetEase(Ease.OutBack).SetUpdate(true);
                yield return new WaitForSecondsRealtime(.3f);
                PopoverLightBulb.sprite = ViewManager.UIAtlas.GetSprite("icon_bulb_off");
                yield return new WaitForSecondsRealtime(.1f);
                PopoverLightBulb.sprite = ViewManager.UIAtlas.GetSprite("icon_bulb_on");
                yield return new WaitForSecondsRealtime(.1f);
                PopoverLightBulb.sprite = ViewManager.UIAtlas.GetSprite("icon_bulb_off");
                yield return new WaitForSecondsRealtime(.1f);
                PopoverLightBulb.sprite = ViewManager.UIAtlas.GetSprite("icon_bulb_on");
                yield return new WaitForSecondsRealtime(1.2f);
                PopoverLightBulb.DOFade(0, .3f).SetEase(Ease.OutBack).SetUpdate(true);
                yield return new WaitForSecondsRealtime(.2f);
            }
            
            // Reached even when both parts are missing, so such a tutorial finishes at once.
            UserService.CheckFinishTutorial(_tutorialName);
        }

        public void UpdateTutorialPosition(int towerSlot)
        {
            Popover.transform.localScale = Vector3.one * 640 / ViewManager.MapView.MainCamera.aspect / 1136;
            // Same screen mapping as ShowPlayerPopover, but aimed at a tower view instead of the
            // player.
            Vector3 viewPos = ViewManager.MapView.MainCamera.WorldToViewportPoint(ViewManager.TowerListView.TowerViewList[towerSlot-1].transform.position);
            Popover.transform.position = UICamera.ViewportToWorldPoint(viewPos);
        }

        public void OnContinueButtonClick()
        {
            if(_enableContinue)
            {
                SoundManager.PlayButtonGeneral();
                UserService.CheckFinishTutorial(_tutorialName);    
            }
        }
        
        private IEnumerator RestoreAllObstacles()
        {
            // Timing is 0.5 s, then 0.1 s per obstacle, then 2 s; with 4 obstacles, the next
            // tutorial starts after 2.9 s.
            yield return new WaitForSecondsRealtime(.5f);
            foreach(ObstacleView obstacleView in ViewManager.MapView.ObstacleViewList)
            {
                obstacleView.TriggerRestoreObstacle(true);
                yield return new WaitForSecondsRealtime(.1f);
            }
            yield return new WaitForSecondsRealtime(2);
            // Finishes this step by its fixed name and chains straight into the orb bubble.
            UserService.CheckFinishTutorial("Wave1RestoreObstacle");
            UserService.CheckStartTutorial("Wave1OrbBubble");
        }
    }
}
