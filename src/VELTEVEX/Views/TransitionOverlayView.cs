/*
 * Plays timed full-screen overlay animations: a black fade-out, wave completion with an orb
 * reward, an NPC arrival banner, an enemy attack banner, a skill-unlock reveal and a white
 * fade-in. Each Show method fills in the overlay's content, activates the shared root object,
 * stores the caller's callback and starts a coroutine. The coroutine takes the callback and a
 * ticket from the transition counter, then steps through DOTween tweens and realtime waits on
 * unscaled time. At its end it hides the root only if no newer transition has started, and it
 * invokes its callback either way. The white overlay is the exception: it uses a single DOTween
 * sequence and leaves the callback field and counter untouched.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VELTEVEX.Managers;
using VELTEVEX.Business;

namespace VELTEVEX.Views {
    /// <summary>
    /// The public fields are scene references that the methods read and animate. Sub-overlays are
    /// hidden by setting their CanvasGroup alpha to zero; only the root and the skill button
    /// overlay are toggled active.
    /// </summary>
    public class TransitionOverlayView : BaseUIView {
        
        /// <summary>
        /// Every Show method activates this root and HideTransitionOverlay deactivates it, so any
        /// sub-overlay is visible only while this is active.
        /// </summary>
        public GameObject TransitionOverlay;
        public CanvasGroup BlackOutOverlay;
        public CanvasGroup CompleteWaveOverlay;
        public Text CompleteWaveText;
        public CanvasGroup CompleteWaveBottom;
        public Text CompleteWaveEarnOrbText;
        public CanvasGroup NPCAppearOverlay;
        public Text NPCAppearText;
        public Image NpcImage;
        public CanvasGroup HeroAttackOverlay;
        public CanvasGroup HeroMiddleBar;
        public Text HeroAttackText;
        public Image HeroFrame;
        public Image HeroImage;
        public CanvasGroup UnlockSkillOverlay;
        public Text UnlockSkillText;
        public CanvasGroup UnlockSkillBottom;
        public Text UnlockSkillNameText;
        public Text UnlockSkillDescriptionText;
        public RectTransform UnlockSkillButtonOverlay;
        public Image UnlockSkillButtonBackground;
        public Image UnlockSkillButtonRotateBg;
        public Image UnlockSkillButtonGlow;
        public Image UnlockSkillButtonIcon;
        public Image UnlockSkillButtonWhiteBlock;
        public CanvasGroup WhiteOverlay;
        
        /// <summary>
        /// The callback of the latest Show call. Each transition's coroutine takes it as it starts,
        /// so a later Show call does not change which callback an earlier transition invokes.
        /// </summary>
        private Action _transitionCallback;
        // Counts the transitions started; only the latest one hides the overlay when it ends.
        private int _transitionCount;
        /// <summary>
        /// Set by ShowUnlockSkillButtonOverlay and read later by its coroutine, both to swap in the
        /// real icon and to mark the skill unlocked. Because it is a field rather than a captured
        /// local, the coroutine reads whatever skill the latest call stored.
        /// </summary>
        private UserPlayerSkill _userPlayerSkill;

        /// <summary>
        /// Activates this view's own object, then resets every overlay to its hidden state before
        /// any transition runs.
        /// </summary>
        public void Init() {
            gameObject.SetActive(true);
            HideTransitionOverlay();
            RefreshLanguage();
        }

        /// <summary>
        /// Returns all overlays to invisible so the next Show starts from alpha zero. It does not
        /// stop running tweens or coroutines, so a tween still in flight can raise an alpha again
        /// afterwards.
        /// </summary>
        public void HideTransitionOverlay() {
            TransitionOverlay.gameObject.SetActive(false);
            BlackOutOverlay.alpha = 0f;
            CompleteWaveOverlay.alpha = 0f;
            NPCAppearOverlay.alpha = 0f;
            HeroAttackOverlay.alpha = 0f;
            UnlockSkillOverlay.alpha = 0f;
            UnlockSkillButtonOverlay.gameObject.SetActive(false);
            WhiteOverlay.alpha = 0f;
        }

        public void ShowBlackOutOverlay(Action callback = null) {
            _transitionCallback = callback;
            TransitionOverlay.gameObject.SetActive(true);
            // The black overlay goes fully opaque at once, giving an instant cut to black that the
            // coroutine then fades away.
            BlackOutOverlay.alpha = 1f;
            StartCoroutine(BlackOutAnimation());
        }

        /// <summary>
        /// Holds black for 0.3s and then fades it over 0.8s, for 1.1s of realtime in total.
        /// </summary>
        private IEnumerator BlackOutAnimation() {
            Action callback = _transitionCallback;
            int transition = ++_transitionCount;
            yield return new WaitForSecondsRealtime(0.3f);
            
            // Fade out BG
            BlackOutOverlay.DOFade(0, 0.8f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.8f);
            // If another transition has started in the meantime, for example an NPC banner that
            // moved the count from 1 to 2 while this one holds 1, the overlay is left visible for
            // that newer transition to hide.
            if (transition == _transitionCount) {
                HideTransitionOverlay();
            }
            
            // The captured callback still runs even when a newer transition has superseded this
            // one.
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// The callback goes straight into the sequence's completion, so _transitionCallback and
        /// _transitionCount stay unchanged. On completion it hides every overlay, including one
        /// another transition is still showing. With delay 0.5, the screen is fully white and
        /// hidden at 1.2s.
        /// </summary>
        public void ShowWhiteOverlay(float delay = 0f, Action cb = null) {
            TransitionOverlay.gameObject.SetActive(true);
            var seq = DOTween.Sequence();
            if (delay > 0f) {
                seq.AppendInterval(delay);
            }
            seq.Append(WhiteOverlay.DOFade(1, 0.7f));
            // Unscaled updating lets the fade finish even when the game's time scale is zero.
            seq.SetUpdate(true);
            seq.Play();
            seq.OnComplete(() => {
                HideTransitionOverlay();
                if (cb != null) cb();
            });
        }

        public void ShowCompleteWaveOverlay(Action callback = null) {
            _transitionCallback = callback;
            TransitionOverlay.gameObject.SetActive(true);
            
            var waveConfig = UserService.GetWaveConfig(UserService.UserData.CurrentWave, UserService.UserData.CurrentMapId);
            CompleteWaveText.text = string.Format(UserService.GetUIText("TransitionOverlayText1"), UserService.UserData.CurrentWave);
            // The displayed amount comes from the wave config's FirstClearEarnOrb, while the
            // amount actually credited later comes from GetClearWaveEarnOrb.
            CompleteWaveEarnOrbText.text = string.Format("+{0}", waveConfig.FirstClearEarnOrb);
            CompleteWaveOverlay.alpha = 0f;
            // A zero-duration CrossFadeAlpha hides the text at once. This fades the text's own
            // renderer, separately from the CanvasGroup alpha, so the text can appear after its
            // panel.
            CompleteWaveText.CrossFadeAlpha(0, 0, true);
            CompleteWaveBottom.alpha = 0f;
            StartCoroutine(CompleteWaveAnimation());
        }

        /// <summary>
        /// The phases last 0.3, 0.8, 1.2, 2.2 and 0.4 seconds, giving 4.9s of realtime before the
        /// overlay is hidden and the callback runs.
        /// </summary>
        private IEnumerator CompleteWaveAnimation() {
            Action callback = _transitionCallback;
            int transition = ++_transitionCount;
            // Resetting the anchored position to (0, 50) also clears the x offset left by the
            // previous slide-out, so the panel always rises 30 units from the same place.
            CompleteWaveOverlay.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 50f);
            CompleteWaveOverlay.DOFade(1, 0.3f).SetUpdate(true);
            CompleteWaveOverlay.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 80f), 0.3f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.3f);

            CompleteWaveText.CrossFadeAlpha(1, 0.2f, true);
            // With From(true) the offset is relative: the text starts 20 units left of its resting
            // X and slides back to it.
            CompleteWaveText.transform.DOLocalMoveX(-20f, 0.2f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.8f);

            CompleteWaveBottom.DOFade(1, 0.3f).SetUpdate(true);
            CompleteWaveBottom.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(1.2f);
            
            var waveClearOrb = UserService.GetClearWaveEarnOrb();
            // Crediting is passed as the completion action to UIEarnOrbEffect, so the orbs are
            // added when that effect calls it rather than at this point.
            PopoverManager.UIEarnOrbEffect(CompleteWaveBottom.transform.position, waveClearOrb, () => {
                UserService.EarnOrb(waveClearOrb);
            });
            yield return new WaitForSecondsRealtime(2.2f);

            CompleteWaveOverlay.DOFade(0, 0.25f).SetUpdate(true);
            CompleteWaveOverlay.transform.DOLocalMoveX(80f, 0.25f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.4f);

            if (transition == _transitionCount) {
                HideTransitionOverlay();
            }

            if (callback != null) {
                callback();
            }
        }

        public void ShowNPCAppearOverlay(bool isSalesman, Action callback = null) {
            // The arrival sound plays before any visual setup, even when the banner is later
            // superseded.
            SoundManager.Play("sfx_npc_arrive");
            _transitionCallback = callback;
            TransitionOverlay.gameObject.SetActive(true);

            // The flag picks both the text key and the frame sprite: the salesman uses Text3 and
            // its frame, any other NPC uses Text4 and the bonus frame.
            if (isSalesman) {
                NPCAppearText.text = UserService.GetUIText("TransitionOverlayText3");
                NpcImage.sprite = ViewManager.UIAtlas.GetSprite("overlay_salesman_frame");
            }
            else {
                NPCAppearText.text = UserService.GetUIText("TransitionOverlayText4");
                NpcImage.sprite = ViewManager.UIAtlas.GetSprite("overlay_bonusman_frame");
            }
            StartCoroutine(NPCAppearAnimation());
        }

        private IEnumerator NPCAppearAnimation() {
            Action callback = _transitionCallback;
            int transition = ++_transitionCount;
            NPCAppearOverlay.alpha = 0f;
            // Wider screens with an aspect above 0.7, such as 3:4 at 0.75, start at y 75 and rise
            // to 105. Narrower ones, such as 9:16 at about 0.56, go from 100 to 130, so the rise
            // is 30 units either way.
            NPCAppearOverlay.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, ViewManager.MapView.MainCamera.aspect > 0.7f ?  75f : 100f);
            NPCAppearOverlay.DOFade(1, 0.3f).SetUpdate(true);
            NPCAppearOverlay.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, ViewManager.MapView.MainCamera.aspect > 0.7f ? 105f : 130f), 0.3f).SetEase(Ease.OutQuad).SetUpdate(true);
            // Of all the holds in this view, only this one is divided by GameSpeed. At speed 2 the
            // wide-screen hold is 5.6 / 2 = 2.8s.
            if (ViewManager.MapView.MainCamera.aspect > 0.7f)
                yield return new WaitForSecondsRealtime(5.6f / ViewManager.GameSpeed);
            else
                yield return new WaitForSecondsRealtime(4f / ViewManager.GameSpeed);

            NPCAppearOverlay.DOFade(0, 0.25f).SetUpdate(true);
            NPCAppearOverlay.transform.DOLocalMoveX(100, 0.25f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.4f);

            if (transition == _transitionCount) {
                HideTransitionOverlay();
            }

            if (callback != null) {
                callback();
            }
        }

        public void ShowHeroAttackOverlay(int enemyId, Action callback = null) {
            _transitionCallback = callback;
            TransitionOverlay.gameObject.SetActive(true);
            
            HeroAttackText.text = string.Format(UserService.GetUIText("TransitionOverlayText5"), UserService.GetEnemyText("Name", enemyId));
            // The sprite name is built from the enemy id, and SetNativeSize resizes the image to
            // that sprite's pixel size.
            HeroImage.sprite = ViewManager.CharacterAtlas.GetSprite("enemy_" + enemyId);
            HeroImage.SetNativeSize();
            StartCoroutine(HeroAttackAnimation());
        }

        /// <summary>
        /// Runs for 0.3 + 0.7 + 2 + 0.3 = 3.3s of realtime between PauseGame and CheckResumeGame.
        /// Its waits and tweens use unscaled time so they keep running while the game is paused.
        /// </summary>
        private IEnumerator HeroAttackAnimation() {
            Action callback = _transitionCallback;
            int transition = ++_transitionCount;
            ViewManager.PauseGame();
            HeroAttackOverlay.alpha = 0f;
            HeroAttackOverlay.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, ViewManager.MapView.MainCamera.aspect > 0.7f ? 105f : 130f);
            HeroMiddleBar.alpha = 0f;
            // The frame starts slightly shrunk at 0.95 so it can pop back to 1 later with a strong
            // OutBack overshoot.
            HeroFrame.transform.localScale = Vector3.one * 0.95f;
            HeroAttackOverlay.DOFade(1, 0.3f).SetUpdate(true);
            // The banner starts at double size and shrinks to normal while fading in.
            HeroAttackOverlay.transform.localScale = Vector3.one * 2f;
            HeroAttackOverlay.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.3f);

            HeroMiddleBar.DOFade(1, 0.3f).SetUpdate(true);
            HeroMiddleBar.transform.DOLocalMoveX(-20f, 0.3f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.7f);

            HeroFrame.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack, 15f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(2f);

            HeroAttackOverlay.DOFade(0, 0.25f).SetUpdate(true);
            RectTransform rectTransform = HeroAttackOverlay.GetComponent<RectTransform>();
            rectTransform.DOAnchorPos(new Vector2(80f, rectTransform.anchoredPosition.y), 0.25f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.3f);

            if (transition == _transitionCount) {
                HideTransitionOverlay();
            }
            // This runs whether or not the transition was superseded, so every PauseGame above is
            // paired with one resume check.
            ViewManager.CheckResumeGame();

            if (callback != null) {
                callback();
            }
        }
        
        public void ShowUnlockSkillButtonOverlay(PlayerSkillButtonView view, Action callback = null) {
            _transitionCallback = callback;
            TransitionOverlay.gameObject.SetActive(true);

            _userPlayerSkill = view.UserPlayerSkill;
            UnlockSkillNameText.text = UserService.GetOtherText("PlayerSkillName", _userPlayerSkill.PlayerSkillId);
            UnlockSkillDescriptionText.text = ViewManager.GetPlayerSkillDescription(_userPlayerSkill);
            UnlockSkillOverlay.alpha = 0f;
            UnlockSkillText.CrossFadeAlpha(0, 0, true);
            UnlockSkillNameText.CrossFadeAlpha(0, 0, true);
            UnlockSkillDescriptionText.CrossFadeAlpha(0, 0, true);
            UnlockSkillBottom.alpha = 0f;
            UnlockSkillButtonIcon.sprite = ViewManager.IconAtlas.GetSprite("player_skill_locked");
            
            // Places the button overlay over the source button in world space, then forces the
            // anchored y to 0 so only the button's horizontal position is kept.
            UnlockSkillButtonOverlay.transform.position = view.transform.position;
            var rectTransform = UnlockSkillButtonOverlay.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 0f);
            UnlockSkillButtonOverlay.gameObject.SetActive(true);
            UnlockSkillButtonBackground.color = new Color(0f, 0f, 0f, 0f);
            UnlockSkillButtonRotateBg.color = new Color(1f, 1f, 1f, 0f);
            // The glow starts fully opaque at 1.5x, ready to expand and fade during the reveal.
            UnlockSkillButtonGlow.color = new Color(1f, 1f, 1f, 1f);
            UnlockSkillButtonGlow.transform.localScale = Vector3.one * 1.5f;
            UnlockSkillButtonWhiteBlock.color = new Color(1f, 1f, 1f, 0f);
            
            StartCoroutine(UnlockSkillButtonAnimation());
        }

        /// <summary>
        /// The button reveal takes 0.6 + 0.2 + 0.4 + 1 + 1 = 3.2s and the text panel another 4.2s,
        /// for 7.4s in total.
        /// </summary>
        private IEnumerator UnlockSkillButtonAnimation() {
            Action callback = _transitionCallback;
            int transition = ++_transitionCount;
            UnlockSkillButtonBackground.DOFade(0.6f, 0.2f).SetUpdate(true);
            UnlockSkillButtonWhiteBlock.DOFade(1f, 0.5f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.6f);
            
            // The icon is swapped while the white block is fully opaque, since its 0.5s fade ended
            // within the 0.6s wait, which hides the change from locked to real icon.
            UnlockSkillButtonIcon.sprite = ViewManager.IconAtlas.GetSprite(_userPlayerSkill.PlayerSkill.Icon);
            UnlockSkillButtonWhiteBlock.DOFade(0, 0.3f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.2f);
            
            // A two-loop yoyo scales the icon up to 1.5x over 0.3s and back down over another
            // 0.3s.
            UnlockSkillButtonIcon.transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
            UnlockSkillButtonGlow.transform.DOScale(3.5f, 0.6f).SetEase(Ease.Linear).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.4f);
            
            UnlockSkillButtonGlow.DOFade(0, 0.2f).SetEase(Ease.Linear).SetUpdate(true);
            yield return new WaitForSecondsRealtime(1f);
            
            UnlockSkillButtonBackground.DOFade(0, 0.3f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(1f);
            
            UnlockSkillOverlay.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 50f);
            UnlockSkillOverlay.DOFade(1, 0.3f).SetUpdate(true);
            UnlockSkillOverlay.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 80f), 0.3f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.3f);

            UnlockSkillText.CrossFadeAlpha(1, 0.2f, true);
            UnlockSkillText.transform.DOLocalMoveX(-20f, 0.2f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.8f);

            UnlockSkillBottom.DOFade(1, 0.3f).SetUpdate(true);
            UnlockSkillBottom.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.6f);
            
            UnlockSkillNameText.CrossFadeAlpha(1, 0.2f, true);
            // The name starts at y -45 and rises 10 units to -35. The description below does the
            // same, from -120 to -110.
            UnlockSkillNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -45f);
            UnlockSkillNameText.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, -35f), 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.6f);
            
            UnlockSkillDescriptionText.CrossFadeAlpha(1, 0.2f, true);
            UnlockSkillDescriptionText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -120f);
            UnlockSkillDescriptionText.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, -110f), 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(1.5f);

            UnlockSkillOverlay.DOFade(0, 0.25f).SetUpdate(true);
            UnlockSkillOverlay.transform.DOLocalMoveX(80f, 0.25f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.4f);

            // The skill counts as unlocked only after the whole animation has played, even when a
            // newer transition has superseded this one, and before the callback runs.
            _userPlayerSkill.IsUnlocked = true;
            if (transition == _transitionCount) {
                HideTransitionOverlay();
            }

            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Adds nothing beyond the base refresh.
        /// </summary>
        public override void RefreshLanguage() {
            base.RefreshLanguage();
        }
    }
}
