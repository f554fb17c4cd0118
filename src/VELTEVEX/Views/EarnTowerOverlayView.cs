/*
 * Plays the reveal animation for one or more tower gacha results on an overlay, then waits for the
 * player to confirm. Init resets the visuals, dims the screen and starts GlowAnimation.
 * GlowAnimation plays a shared intro and then walks the result list in order. For each result it
 * runs either UnlockNewTowerAnimation or TowerPieceCountAnimation, and both read the shared
 * _currentGachaInfo and _currentUserTower. OnSkipAnimation kills every coroutine and tween and
 * jumps straight to the final layout. OnConfirmButtonClick closes the overlay, restores the gacha
 * panel and music, and runs the callback once. Tweens use SetUpdate(true) and waits use
 * WaitForSecondsRealtime, so everything runs on unscaled time.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using VELTEVEX.Business;
using VELTEVEX.Services;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace VELTEVEX.Views
{
    public class EarnTowerOverlayView : BasePanelView
    {
        /// <summary>
        /// Results passed to Init. GlowAnimation shows them in list order and uses Last() to detect
        /// the final entry. OnSkipAnimation reads only index 0, so that path needs a non-empty
        /// list.
        /// </summary>
        private List<GachaInfo> _gachaInfoList;

        /// <summary>
        /// Result now on screen, set by the GlowAnimation loop or by OnSkipAnimation. The
        /// sub-coroutines and their OnComplete lambdas read it when they run, not when they are
        /// created.
        /// </summary>
        private GachaInfo _currentGachaInfo;
        /// <summary>
        /// Tower state fetched from UserService for each result. The code takes GachaLevel mostly
        /// from _currentGachaInfo.UserTower, but takes PieceCount, the gacha level tables and the
        /// Tower data from this object.
        /// </summary>
        private UserTower _currentUserTower;

        /// <summary>
        /// The code indexes entries 0 to 4, so the list needs at least five images. GlowAnimation
        /// fades 1 and 2 first, then 0 and 3, then 4 to only 0.8 alpha.
        /// </summary>
        public List<Image> MarkList;
        /// <summary>
        /// Spun by Update while active. GlowAnimation scales it from 0.1 up to 1.2 and then back
        /// down.
        /// </summary>
        public Image Swirl;
        public UnscaledTimeParticleSystem ExplosionEffect;
        public UnscaledTimeParticleSystem LegendaryExplosionEffect;
        public UnscaledTimeParticleSystem RiseDotEffect;

        public CanvasGroup TowerContainer;
        /// <summary>
        /// Update spins RotateBg whenever its GameObject is active, so hiding it is done through
        /// alpha, not SetActive.
        /// </summary>
        public Image RarityBackground, RotateBg;
        public Image TowerIcon, TowerRarityFrame;

        public CanvasGroup NewPieceContainer;
        public Image NewPieceSprite, NewPieceRarityFrame;

        public CanvasGroup TargetPieceContainer;
        public Image TargetPieceRarityBackground, TargetPieceTowerIcon, TargetPieceGlow;

        public CanvasGroup BannerContainer;
        public Image TowerRarityBanner;
        public Text BannerText, TowerNameText;

        public Image GachaLevelBanner;
        public GameObject StarContainer;
        public Text GachaLevelText;
        public Image TowerPieceIcon;
        public Image GachaLevelProgress;
        public List<Image> GachaLevelStarList;

        public CanvasGroup GachaLevelUpContainer;
        public Text GachaLevelUpText;
        public GameObject GachaLevelBg;

        public CanvasGroup RewardCurrencyContainer;
        public Image RewardCurrencyIcon;
        public Text RewardCurrencyText;

        /// <summary>
        /// BlackOverlay dims the background: it fades to 0.5 on open, 0.3 during reveals and 0 on
        /// confirm. WhiteOverlay is set to full white and faded out over 1s to give a flash.
        /// </summary>
        public Image BlackOverlay, WhiteOverlay;
        /// <summary>
        /// OnConfirmButtonClick ignores input until this is active and its alpha reaches 0.8.
        /// </summary>
        public CanvasGroup ConfirmButton;

        public Button SkipButton;
        public Image ImageSkipBg, ImageSkipIcon;

        /// <summary>
        /// When true, confirming closes the gacha panel as well. When false, the panel only leaves
        /// its animation mode.
        /// </summary>
        private bool _closeAllGachaPanel;
        /// <summary>
        /// Optional callback run at most once, after the overlay closes.
        /// </summary>
        private Action _cb;

        public void Init(List<GachaInfo> gachaInfoList, bool closeAllGachaPanel = false, Action cb = null)
        {
            _closeAllGachaPanel = closeAllGachaPanel;
            _cb = cb;
            // Music stays stopped for the whole reveal; OnConfirmButtonClick resumes it.
            SoundManager.StopMusic();
            // The alpha is forced to 0 first so the fade to 0.5 always starts from fully clear,
            // even if the view is reused.
            BlackOverlay.color = new Color(0, 0, 0, 0f);
            BlackOverlay.DOFade(0.5f, 0.4f).SetEase(Ease.OutSine).SetUpdate(true);

            ImageSkipBg.color = new Color(1, 1, 1, 0);
            ImageSkipBg.DOFade(0.5f, 0.4f).SetEase(Ease.OutSine).SetUpdate(true);

            ImageSkipIcon.color = new Color(1, 1, 1, 0);
            ImageSkipIcon.DOFade(0.5f, 0.4f).SetEase(Ease.OutSine).SetUpdate(true);

            ConfirmButton.gameObject.SetActive(false);
            // The skip button appears only once the named tutorial step is finished. Both success
            // paths hide it again.
            SkipButton.gameObject.SetActive(UserService.IsTutorialFinished("Wave3LikeBubble"));

            // Paired with OnGachaAnimation(false) in OnConfirmButtonClick, which is skipped when
            // _closeAllGachaPanel closes the panel instead.
            ViewManager.TowerGachaPanelView.OnGachaAnimation(true);

            _gachaInfoList = gachaInfoList;

            var isHighRare = false;

            // Stops at the first tower whose rarity is Legendary or Ultra. Results whose tower
            // lookup returns null are ignored. An empty list leaves isHighRare false.
            foreach (var towerGachaInfo in _gachaInfoList)
            {
                var tower = UserService.GetTower(towerGachaInfo.UserTower.TowerId);

                if (tower != null)
                {
                    if (tower.Rarity == "Legendary" || tower.Rarity == "Ultra")
                    {
                        isHighRare = true;
                        break;
                    }
                }
            }

            if (isHighRare)
            {
                // Runs once per Init, only when a high-rarity tower was drawn. The result is only
                // logged.
                FacebookService.SaveData(
                    success => { Debug.Log("save facebook in gacha success:" + success); });
            }

            // Containers must be hidden before the intro coroutine starts, because GlowAnimation
            // only fades them in.
            ResetAnimationObject();
            StartCoroutine(GlowAnimation());
            RefreshLanguage();
        }

        /// <summary>
        /// Hides the marks, the swirl and every reveal container by alpha. GlowAnimation calls it
        /// between results. RotateBg, the overlays and GachaLevelBanner keep their state and are
        /// set by the next sub-coroutine.
        /// </summary>
        private void ResetAnimationObject()
        {
            foreach (var mark in MarkList)
            {
                mark.color = new Color(1, 1, 1, 0);
            }

            Swirl.color = new Color(1, 1, 1, 0);
            Swirl.gameObject.SetActive(false);

            TowerContainer.alpha = 0;
            TargetPieceContainer.alpha = 0;
            NewPieceContainer.alpha = 0;
            BannerContainer.alpha = 0;
            RewardCurrencyContainer.alpha = 0;
            GachaLevelUpContainer.alpha = 0;
        }

        /// <summary>
        /// Stops the running coroutines and kills all tweens. It then writes the end values the
        /// animations would reach, using the first result only. DOTween.KillAll stops every active
        /// tween, including ones started outside this view.
        /// </summary>
        public void OnSkipAnimation()
        {
            StopAllCoroutines();
            DOTween.KillAll();
            var col = new Color(1, 1, 1, 1);

            // Matches GlowAnimation's end state: every mark at full alpha except index 4, which
            // stays at 0.8.
            for (int i = 0; i < MarkList.Count(); i++)
            {
                if (i != 4) MarkList[i].color = col;
                else MarkList[i].color = new Color(1, 1, 1, 0.8f);
            }

            // Indexing element 0 throws on an empty list.
            _currentGachaInfo = _gachaInfoList[0];
            _currentUserTower = UserService.GetUserTower(_currentGachaInfo.UserTower.TowerId);

            Swirl.gameObject.SetActive(false);
            TowerIcon.sprite = TargetPieceTowerIcon.sprite = ViewManager.GetTowerRawSprite(_currentUserTower);
            // Legendary towers get the rare unknown frame; every other rarity gets the plain one.
            NewPieceSprite.sprite =
                ViewManager.UIAtlas.GetSprite(_currentUserTower.Tower.Rarity == "Legendary"
                    ? "frame_tower_unknown_rare"
                    : "frame_tower_unknown");
            TowerRarityFrame.sprite = NewPieceRarityFrame.sprite =
                ViewManager.UIAtlas.GetSprite("frame_tower_" + _currentUserTower.Tower.Rarity.ToLower());
            TowerNameText.text = UserService.GetTowerText("Name", _currentUserTower.TowerId);

            RotateBg.transform.localPosition = Vector3.zero;
            RotateBg.transform.localScale = Vector3.one;
            ImageSkipIcon.color = ImageSkipBg.color = RotateBg.color = new Color(1, 1, 1, 1);

            TowerContainer.alpha = 1;
            // -505 is where the banner ends after its -490 to -505 slide in both sub-coroutines.
            BannerContainer.transform.localPosition = new Vector3(0, -505, 0);
            BannerContainer.alpha = 1;
// Same test GlowAnimation uses to choose UnlockNewTowerAnimation. This branch reproduces that
// coroutine's end layout: no gacha level banner, no new piece, black overlay at 0.3 and the tower
// at y -280.
if (_currentGachaInfo.UserTower.GachaLevel == 1 && _currentGachaInfo.IsGachaLevelUp)
{
GachaLevelBanner.gameObject.SetActive(false);
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText1"),
UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
RarityBackground.color = ViewManager.GetRarityColor(_currentUserTower.Tower.Rarity);
TowerRarityBanner.sprite =ViewManager.UIAtlas.GetSprite("banner_tower_" + _currentUserTower.Tower.Rarity.ToLower() + "_large");

NewPieceContainer.alpha = 0;

BlackOverlay.color = new Color(BlackOverlay.color.r, BlackOverlay.color.g, BlackOverlay.color.b,0.3f);
WhiteOverlay.color = new Color(1, 1, 1, 0);

TowerContainer.transform.localPosition = new Vector3(0, -280, 0);
}
else
{
// Banner choice matches GlowAnimation. A tower at level 1 with zero pieces gets text 1. A result
// with a currency reward gets text 3. Any other result gets text 2.
if (_currentUserTower.GachaLevel == 1 && _currentUserTower.PieceCount == 0)
{
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText1"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
}
else
{
if (_currentGachaInfo.RewardCurrencyAmount > 0)
{
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText3"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
}
else
{
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText2"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
}
}

// Resets the target piece icon's size and position before the layout below is built.
TargetPieceTowerIcon.GetComponent<RectTransform>().SetSize(new Vector2(120, 120));
TargetPieceTowerIcon.transform.localPosition = Vector3.zero;
GachaLevelBanner.sprite =ViewManager.UIAtlas.GetSprite("frame_tower_" + _currentUserTower.Tower.Rarity.ToLower() +"_banner");
GachaLevelBanner.gameObject.SetActive(true);
RarityBackground.color =TargetPieceRarityBackground.color =ViewManager.GetRarityColor(_currentUserTower.Tower.Rarity);
TargetPieceGlow.color = new Color(1, 1, 1, 1);

TowerRarityBanner.sprite =ViewManager.UIAtlas.GetSprite("banner_tower_" + _currentUserTower.Tower.Rarity.ToLower() + "_large");
NewPieceContainer.alpha = 0;
NewPieceRarityFrame.gameObject.SetActive(false);
BlackOverlay.color = new Color(0, 0, 0, 0.3f);
WhiteOverlay.color = new Color(1, 1, 1, 0);

TargetPieceContainer.alpha = 0;
TargetPieceContainer.transform.localScale = Vector3.one;
// Places the target piece 276 units below RotateBg; with RotateBg at zero this gives y -276, the
// point TowerPieceCountAnimation returns to.
TargetPieceContainer.transform.localPosition =new Vector3(0, RotateBg.transform.localPosition.y - 276, 0);

// Moving these three to the end of their sibling order draws the tower icon on top, then RotateBg,
// then the frame.
TowerRarityFrame.GetComponent<RectTransform>().SetAsLastSibling();
RotateBg.GetComponent<RectTransform>().SetAsLastSibling();
TowerIcon.GetComponent<RectTransform>().SetAsLastSibling();

TowerPieceIcon.sprite = _currentUserTower.Tower.Rarity == "Legendary"
? ViewManager.UIAtlas.GetSprite("frame_tower_unknown_rare_s")
: ViewManager.UIAtlas.GetSprite("frame_tower_unknown_s");
var starRect = StarContainer.GetComponent<RectTransform>();
// Ultra centres the stars at x 0 and hides the level background. Every other rarity shifts the
// stars to x -90 and shows it.
if (_currentUserTower.Tower.Rarity == "Ultra")
{
starRect.anchoredPosition = new Vector2(0, starRect.anchoredPosition.y);
GachaLevelBg.gameObject.SetActive(false);
}
else
{
starRect.anchoredPosition = new Vector2(-90, starRect.anchoredPosition.y);
GachaLevelBg.gameObject.SetActive(true);
}

// Sets the state before the level-up, one piece short of the current level. For example, a level
// needing 10 pieces shows "9/10" with fill 0.9, and stars for GachaLevel minus 1. The branches
// below overwrite this text and fill when there is no currency reward.
if (_currentGachaInfo.IsGachaLevelUp)
{
GachaLevelText.text =
string.Format("{0}/{1}", _currentUserTower.CurrentTowerGachaLevel.PieceCount - 1,
_currentUserTower.CurrentTowerGachaLevel.PieceCount);
GachaLevelProgress.fillAmount =
(_currentUserTower.CurrentTowerGachaLevel.PieceCount - 1) /
(float) _currentUserTower.CurrentTowerGachaLevel.PieceCount;
ViewManager.UpdateGachaLevelStarList(_currentGachaInfo.UserTower.GachaLevel - 1, GachaLevelStarList);
}
else
{
// A null next level means the tower is at max level, so the max text is shown and the bar is
// empty.
if (_currentUserTower.NextTowerGachaLevel == null)
{
GachaLevelText.text = UserService.GetUIText("GachaMaxText");
GachaLevelProgress.fillAmount = 0;
}
else
{
// Shows the count before this piece. For example, 4 pieces with 10 needed gives "3/10" and fill
// 0.3.
GachaLevelText.text = string.Format("{0}/{1}", _currentUserTower.PieceCount - 1,
_currentUserTower.NextTowerGachaLevel.PieceCount);
GachaLevelProgress.fillAmount = (_currentUserTower.PieceCount - 1) /(float) _currentUserTower.NextTowerGachaLevel.PieceCount;
GachaLevelProgress.gameObject.SetActive(true);
}
ViewManager.UpdateGachaLevelStarList(_currentGachaInfo.UserTower.GachaLevel, GachaLevelStarList);
}

RotateBg.color = new Color(1, 1, 1, 0);

// A currency reward takes priority over the level-up display, as in TowerPieceCountAnimation. The
// reward container is placed at its final y of -350.
if (_currentGachaInfo.RewardCurrencyAmount > 0)
{
RewardCurrencyContainer.transform.localPosition = new Vector3(0, -350, 0);
RewardCurrencyContainer.alpha = 1;

RewardCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" +_currentGachaInfo.RewardCurrencyType.ToLower());
RewardCurrencyText.text =
"+" + Converters.ShortenNumberText(_currentGachaInfo.RewardCurrencyAmount);
RewardCurrencyText.color = ViewManager.GetCurrencyColor(_currentGachaInfo.RewardCurrencyType);
}
else if (_currentGachaInfo.IsGachaLevelUp)
{
ViewManager.UpdateGachaLevelStarList(_currentGachaInfo.UserTower.GachaLevel, GachaLevelStarList);
StarContainer.transform.localScale = Vector3.one;
GachaLevelProgress.fillAmount = 0;

if (_currentUserTower.NextTowerGachaLevel == null)
{
// At max level the odd-numbered texts 5, 7 and 9 are used. Otherwise the even-numbered texts 4, 6
// and 8 follow for the same bonus types.
GachaLevelText.text = UserService.GetUIText("GachaMaxText");
var multiplier = UserService.GetTowerGachaLevelMultiplier(_currentUserTower);
switch (_currentUserTower.Tower.GachaLevelBonusType)
{
case "Attack":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText5"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Skill":
case "SkillDuration":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText7"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Speed":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText9"),Converters.FloatText((multiplier - 1) * 100));
break;
}
}
else
{
GachaLevelText.text = string.Format("{0}/{1}", 0,
_currentUserTower.NextTowerGachaLevel.PieceCount);
var multiplier = UserService.GetTowerGachaLevelMultiplier(_currentUserTower);
switch (_currentUserTower.Tower.GachaLevelBonusType)
{
case "Attack":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText4"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Skill":
case "SkillDuration":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText6"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Speed":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText8"),Converters.FloatText((multiplier - 1) * 100));
break;
}
}

GachaLevelUpContainer.transform.localPosition = new Vector3(0, -350, 0);
GachaLevelUpContainer.alpha = 1;
}
else
{
// A plain piece gain shows the full count. For example, 5 of 10 gives "5/10" and fill 0.5.
GachaLevelText.text =
string.Format("{0}/{1}", _currentUserTower.PieceCount,
_currentUserTower.NextTowerGachaLevel.PieceCount);
GachaLevelProgress.fillAmount =(float) _currentUserTower.PieceCount /
_currentUserTower.NextTowerGachaLevel.PieceCount;
}
}

// The confirm button appears at once. DOTween.timeScale returns to 1 because GlowAnimation may
// have raised it to 1.2.
ConfirmButton.gameObject.SetActive(true);
ConfirmButton.alpha = 1;

SkipButton.gameObject.SetActive(false);
DOTween.timeScale = 1f;
}

/// <summary>
/// The intro runs for about 5.5 real seconds: staged mark fades, rising dots, and a swirl that
/// grows, holds and shrinks. It then reveals each result in turn and shows the confirm button after
/// the last one.
/// </summary>
private IEnumerator GlowAnimation()
{
yield return new WaitForSecondsRealtime(0.8f);
SoundManager.Play("sfx_summon_normal");

// Marks 1 and 2 fade together; 0 and 3 follow 0.6s later, then 4 after another 0.6s.
MarkList[1].DOFade(1f, 0.5f).SetEase(Ease.OutSine).SetUpdate(true);
MarkList[2].DOFade(1f, 0.5f).SetEase(Ease.OutSine).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.6f);

MarkList[0].DOFade(1f, 0.5f).SetEase(Ease.OutSine).SetUpdate(true);
MarkList[3].DOFade(1f, 0.5f).SetEase(Ease.OutSine).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.6f);

MarkList[4].DOFade(0.8f, 0.6f).SetEase(Ease.OutSine).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.3f);
RiseDotEffect.Play();
yield return new WaitForSecondsRealtime(0.8f);

Swirl.gameObject.SetActive(true);
Swirl.color = new Color(1, 1, 1, 0);
Swirl.DOFade(1f, 0.4f).SetUpdate(true);

Swirl.transform.localScale = Vector3.one * 0.1f;
Swirl.transform.DOScale(Vector3.one * 1.2f, 0.4f).SetUpdate(true).SetEase(Ease.Linear);

yield return new WaitForSecondsRealtime(1f);
RiseDotEffect.Stop();

yield return new WaitForSecondsRealtime(1f);

Swirl.transform.DOScale(Vector3.one * 0.1f, 0.2f).SetUpdate(true).SetEase(Ease.OutSine);
Swirl.DOFade(0, 0.2f).SetEase(Ease.OutSine).SetUpdate(true).OnComplete(() => { Swirl.gameObject.SetActive(false); });

// The 0.19s wait ends just before the swirl's 0.2s shrink finishes, so the first reveal overlaps
// its final frames.
yield return new WaitForSecondsRealtime(0.19f);

// With more than one result, every DOTween tween plays 1.2 times faster. WaitForSecondsRealtime is
// not affected by this setting, so the pauses keep their length.
DOTween.timeScale = _gachaInfoList.Count > 1 ? 1.2f : 1;
foreach (var gachaInfo in _gachaInfoList)
{
_currentGachaInfo = gachaInfo;
_currentUserTower = UserService.GetUserTower(_currentGachaInfo.UserTower.TowerId);

// Same Ultra star layout as OnSkipAnimation, reapplied for each result because rarity can change
// between results.
var rect = StarContainer.GetComponent<RectTransform>();
if (_currentUserTower.Tower.Rarity == "Ultra")
{
rect.anchoredPosition = new Vector2(0, rect.anchoredPosition.y);
GachaLevelBg.gameObject.SetActive(false);
}
else
{
rect.anchoredPosition = new Vector2(-90, rect.anchoredPosition.y);
GachaLevelBg.gameObject.SetActive(true);
}

if (_currentUserTower.Tower.Rarity == "Legendary")
LegendaryExplosionEffect.Play();
else ExplosionEffect.Play();
// Refreshes the collection panel's entry for this tower before it is revealed.
ViewManager.TowerCollectionPanelView.UpdateElementView(_currentUserTower);
TowerIcon.sprite = TargetPieceTowerIcon.sprite = ViewManager.GetTowerRawSprite(_currentUserTower);
NewPieceSprite.sprite =
ViewManager.UIAtlas.GetSprite(_currentUserTower.Tower.Rarity == "Legendary"
? "frame_tower_unknown_rare"
: "frame_tower_unknown");
TowerRarityFrame.sprite = NewPieceRarityFrame.sprite =
ViewManager.UIAtlas.GetSprite("frame_tower_" + _currentUserTower.Tower.Rarity.ToLower());

TowerNameText.text = UserService.GetTowerText("Name", _currentUserTower.TowerId);

// First unlock case: the result carries GachaLevel 1 and a level-up.
if (_currentGachaInfo.UserTower.GachaLevel == 1 && _currentGachaInfo.IsGachaLevelUp)
{
RotateBg.transform.localPosition = Vector3.zero;
RotateBg.transform.localScale = Vector3.one;

BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText1"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
// Yielding the nested coroutine makes the loop wait until that reveal finishes before the
// per-result pause below.
yield return StartCoroutine(UnlockNewTowerAnimation());
}
else
{
TargetPieceTowerIcon.GetComponent<RectTransform>().SetSize(new Vector2(120, 120));
TargetPieceTowerIcon.transform.localPosition = Vector3.zero;

RotateBg.transform.localPosition = Vector3.zero;
RotateBg.transform.localScale = Vector3.one;

if (_currentUserTower.GachaLevel == 1 && _currentUserTower.PieceCount == 0)
{
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText1"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
}
else
{
if (_currentGachaInfo.RewardCurrencyAmount > 0)
{
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText3"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
}
else
{
BannerText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText2"),UserService.GetUIText(_currentUserTower.Tower.Rarity + "Text"));
}
}

// Every other result, including currency rewards and higher level-ups, goes through the piece
// animation.
yield return StartCoroutine(TowerPieceCountAnimation());
}

// A result that is not the last is held for 2s and then hidden. After the last result, the loop
// waits 0.8s and fades in the confirm button over 0.15s.
if (gachaInfo != _gachaInfoList.Last())
{
yield return new WaitForSecondsRealtime(2f);
ResetAnimationObject();
}
else
{
yield return new WaitForSecondsRealtime(0.4f * 2f);

SoundManager.Play("sfx_general_ui_2");
ConfirmButton.gameObject.SetActive(true);
ConfirmButton.alpha = 0;
ConfirmButton.DOFade(1, 0.15f).SetUpdate(true);

SkipButton.gameObject.SetActive(false);
DOTween.timeScale = 1f;
}
}
}

/// <summary>
/// Flashes white and pops the unknown piece to full size. After 1s the piece collapses sideways and
/// the tower container fades in with a hop from -280 to -240 and back, with a sound at the top.
/// RotateBg fades in 0.4s later, and the banner slides in after another 0.8s. The coroutine returns
/// as soon as the banner tween starts, without waiting for it.
/// </summary>
private IEnumerator UnlockNewTowerAnimation()
{
RarityBackground.color = ViewManager.GetRarityColor(_currentUserTower.Tower.Rarity);
TowerRarityBanner.sprite =ViewManager.UIAtlas.GetSprite("banner_tower_" + _currentUserTower.Tower.Rarity.ToLower() + "_large");

RotateBg.GetComponent<RectTransform>().SetAsLastSibling();
TowerIcon.GetComponent<RectTransform>().SetAsLastSibling();

GachaLevelBanner.gameObject.SetActive(false);
NewPieceContainer.alpha = 1;
NewPieceContainer.transform.localScale = Vector3.one * 0.1f;
NewPieceContainer.transform.DOScale(1f, 0.2f).SetUpdate(true);
NewPieceRarityFrame.gameObject.SetActive(true);
BlackOverlay.DOFade(0.3f, 0.2f).SetUpdate(true);

WhiteOverlay.gameObject.SetActive(true);
WhiteOverlay.color = new Color(1, 1, 1, 1);
WhiteOverlay.DOFade(0, 1f).SetUpdate(true).SetEase(Ease.OutSine);

yield return new WaitForSecondsRealtime(1f);

NewPieceContainer.transform.DOScaleX(0.1f, 0.1f).SetUpdate(true).SetEase(Ease.OutSine);
NewPieceContainer.DOFade(0, 0.1f).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.08f);

// RotateBg is made transparent here so it can fade in once the tower has landed.
RotateBg.color = new Color(1, 1, 1, 0);

TowerContainer.transform.localPosition = new Vector3(0, -280, 0);
TowerContainer.transform.DOLocalMoveY(-240, 0.15f).SetEase(Ease.OutSine).SetUpdate(true)
.OnComplete(() =>
{
SoundManager.Play("sfx_gacha_common_tower");
TowerContainer.transform.DOLocalMoveY(-280, 0.15f).SetEase(Ease.InSine).SetUpdate(true);
});
TowerContainer.DOFade(1, 0.4f).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.4f);

RotateBg.DOFade(1, 0.15f).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.8f);

BannerContainer.transform.localPosition = new Vector3(0, -490, 0);
BannerContainer.transform.DOLocalMoveY(-505, 0.2f).SetEase(Ease.OutSine).SetUpdate(true);
BannerContainer.DOFade(1, 0.2f).SetUpdate(true);

SoundManager.Play("sfx_general_ui_1");
}

/// <summary>
/// Piece reveal: a small unknown piece pops to half scale. It is replaced by the target piece,
/// which stretches in sideways at y -280, then grows to double size and bounces up to -60 and back
/// down. After that the gacha level banner updates and one of three endings plays: a currency
/// reward, a level-up or a plain progress fill. It finishes by fading the target piece and RotateBg
/// out over 0.3s.
/// </summary>
private IEnumerator TowerPieceCountAnimation()
{
GachaLevelBanner.gameObject.SetActive(false);

RarityBackground.color = ViewManager.GetRarityColor(_currentUserTower.Tower.Rarity);
TargetPieceRarityBackground.color = ViewManager.GetRarityColor(_currentUserTower.Tower.Rarity);
TargetPieceGlow.color = new Color(1, 1, 1, 0);

TowerRarityBanner.sprite =ViewManager.UIAtlas.GetSprite("banner_tower_" + _currentUserTower.Tower.Rarity.ToLower() + "_large");
NewPieceContainer.alpha = 1;
NewPieceContainer.transform.localScale = Vector3.one * 0.1f;
NewPieceContainer.transform.DOScale(0.5f, 0.2f).SetUpdate(true);
NewPieceRarityFrame.gameObject.SetActive(false);
BlackOverlay.DOFade(0.3f, 0.2f).SetUpdate(true);

WhiteOverlay.gameObject.SetActive(true);
WhiteOverlay.color = new Color(1, 1, 1, 1);
WhiteOverlay.DOFade(0, 1f).SetUpdate(true).SetEase(Ease.OutSine);

yield return new WaitForSecondsRealtime(1f);

NewPieceContainer.transform.DOScaleX(0.1f, 0.1f).SetUpdate(true).SetEase(Ease.OutSine);
NewPieceContainer.DOFade(0, 0.1f).SetUpdate(true);
yield return new WaitForSecondsRealtime(0.08f);

// Starting x scale 0.1 lets DOScaleX make the piece unfold horizontally, mirroring the collapse of
// the new piece just before.
TargetPieceContainer.transform.localScale = new Vector3(0.1f, 1, 1);
TargetPieceContainer.transform.localPosition = new Vector3(0, -280, 0);
TargetPieceContainer.transform.DOScaleX(1, 0.1f).SetEase(Ease.InSine).SetUpdate(true);
TargetPieceContainer.DOFade(1, 0.4f).SetUpdate(true);

yield return new WaitForSecondsRealtime(0.8f);

RotateBg.color = new Color(1, 1, 1, 1);
TowerRarityFrame.GetComponent<RectTransform>().SetAsLastSibling();
RotateBg.GetComponent<RectTransform>().SetAsLastSibling();
TowerIcon.GetComponent<RectTransform>().SetAsLastSibling();

TargetPieceContainer.transform.DOScale(Vector3.one * 2, 0.3f).SetUpdate(true).SetEase(Ease.Linear);
TargetPieceContainer.transform.DOLocalMoveY(-60, 0.15f).SetUpdate(true).SetEase(Ease.OutSine)
.OnComplete(() =>
{
SoundManager.Play("sfx_gacha_common_tower");
// The return target is computed from RotateBg when the tween starts. RotateBg is at zero here, so
// the piece lands at y -276.
TargetPieceContainer.transform.DOLocalMoveY(RotateBg.transform.localPosition.y - 276,0.15f).SetUpdate(true).SetEase(Ease.InSine);
});

yield return new WaitForSecondsRealtime(0.31f);
// This test reads GachaLevel from _currentUserTower, not from _currentGachaInfo.UserTower as the
// loop does. When it passes, the target piece fades out so only the tower container remains.
if (_currentGachaInfo.IsGachaLevelUp && _currentUserTower.GachaLevel == 1)
{
TowerRarityFrame.GetComponent<RectTransform>().SetAsLastSibling();
RotateBg.GetComponent<RectTransform>().SetAsLastSibling();
RotateBg.transform.localScale = Vector3.one;
RotateBg.transform.localPosition = Vector3.zero;
TowerIcon.GetComponent<RectTransform>().SetAsLastSibling();
TargetPieceContainer.DOFade(0, 0.2f).SetUpdate(true);
}
TowerContainer.DOFade(1, 0.1f).SetUpdate(true);
TargetPieceGlow.DOFade(1, 0.1f).SetUpdate(true);

WhiteOverlay.gameObject.SetActive(true);
WhiteOverlay.color = new Color(1, 1, 1, 1);
WhiteOverlay.DOFade(0, 1f).SetUpdate(true).SetEase(Ease.OutSine);

yield return new WaitForSecondsRealtime(0.8f);

GachaLevelBanner.sprite =ViewManager.UIAtlas.GetSprite("frame_tower_" + _currentUserTower.Tower.Rarity.ToLower() +"_banner");
GachaLevelBanner.gameObject.SetActive(true);

TowerPieceIcon.sprite = _currentUserTower.Tower.Rarity == "Legendary"
? ViewManager.UIAtlas.GetSprite("frame_tower_unknown_rare_s")
: ViewManager.UIAtlas.GetSprite("frame_tower_unknown_s");

// Before-state of the bar, with the same values and examples as in OnSkipAnimation.
if (_currentGachaInfo.IsGachaLevelUp)
{
GachaLevelText.text =
string.Format("{0}/{1}", _currentUserTower.CurrentTowerGachaLevel.PieceCount - 1,
_currentUserTower.CurrentTowerGachaLevel.PieceCount);
GachaLevelProgress.fillAmount =
(_currentUserTower.CurrentTowerGachaLevel.PieceCount - 1) /
(float) _currentUserTower.CurrentTowerGachaLevel.PieceCount;
ViewManager.UpdateGachaLevelStarList(_currentGachaInfo.UserTower.GachaLevel - 1, GachaLevelStarList);
}
else
{
if (_currentUserTower.NextTowerGachaLevel == null)
{
GachaLevelText.text = UserService.GetUIText("GachaMaxText");
GachaLevelProgress.fillAmount = 0;
}
else
{
GachaLevelText.text = string.Format("{0}/{1}", _currentUserTower.PieceCount - 1,
_currentUserTower.NextTowerGachaLevel.PieceCount);
GachaLevelProgress.fillAmount = (_currentUserTower.PieceCount - 1) /(float) _currentUserTower.NextTowerGachaLevel.PieceCount;
GachaLevelProgress.gameObject.SetActive(true);
}
ViewManager.UpdateGachaLevelStarList(_currentGachaInfo.UserTower.GachaLevel, GachaLevelStarList);
}
BannerContainer.transform.localPosition = new Vector3(0, -490, 0);
BannerContainer.transform.DOLocalMoveY(-505, 0.2f).SetEase(Ease.OutSine).SetUpdate(true);
BannerContainer.DOFade(1, 0.2f).SetUpdate(true);
SoundManager.Play("sfx_general_ui_1");

// Currency reward: the target piece and RotateBg fade out. The reward line then slides from -370
// to -350 with an icon and colour looked up from RewardCurrencyType.
if (_currentGachaInfo.RewardCurrencyAmount > 0)
{
yield return new WaitForSecondsRealtime(0.5f);
TargetPieceContainer.DOFade(0, 0.2f).SetUpdate(true);
RotateBg.DOFade(0, 0.2f).SetUpdate(true);
yield return new WaitForSecondsRealtime(0.3f);

RewardCurrencyContainer.transform.localPosition = new Vector3(0, -370, 0);
RewardCurrencyContainer.transform.DOLocalMoveY(-350, 0.2f).SetEase(Ease.OutSine).SetUpdate(true);
RewardCurrencyContainer.DOFade(1f, 0.2f).SetUpdate(true);
RewardCurrencyIcon.sprite =ViewManager.UIAtlas.GetSprite("icon_" + _currentGachaInfo.RewardCurrencyType.ToLower());
RewardCurrencyText.text =
"+" + Converters.ShortenNumberText(_currentGachaInfo.RewardCurrencyAmount);
RewardCurrencyText.color = ViewManager.GetCurrencyColor(_currentGachaInfo.RewardCurrencyType);
}
else
{
yield return new WaitForSecondsRealtime(0.5f);
if (_currentGachaInfo.IsGachaLevelUp)
{
if (_currentUserTower.Tower.Rarity != "Ultra")
{
GachaLevelProgress.DOFillAmount(1, 0.3f).SetEase(Ease.OutSine).SetUpdate(true)
.OnComplete(() =>
{
GachaLevelText.text = string.Format("{0}/{1}",
_currentUserTower.CurrentTowerGachaLevel.PieceCount,
_currentUserTower.CurrentTowerGachaLevel.PieceCount);
GachaLevelText.transform.localScale = Vector3.one * 1.8f;
GachaLevelText.transform.DOScale(1f, 0.3f).SetUpdate(true);
});
yield return new WaitForSecondsRealtime(1f);
}
ViewManager.UpdateGachaLevelStarList(_currentGachaInfo.UserTower.GachaLevel, GachaLevelStarList);
StarContainer.transform.DOScale(1.5f, 0.15f).SetUpdate(true);
if (_currentUserTower.Tower.Rarity != "Ultra")
{
if (_currentUserTower.NextTowerGachaLevel == null)
{
GachaLevelText.text = UserService.GetUIText("GachaMaxText");
GachaLevelProgress.DOFillAmount(0, 0.3f).SetEase(Ease.OutSine).SetUpdate(true);
}
else
{
GachaLevelText.text = string.Format("{0}/{1}", 0,
_currentUserTower.NextTowerGachaLevel.PieceCount);
GachaLevelProgress.DOFillAmount(0, 0.3f).SetEase(Ease.OutSine).SetUpdate(true);
}
}
// The bonus text is written while the stars are enlarged, using the same text numbering as
// OnSkipAnimation: 5, 7, 9 at max level and 4, 6, 8 otherwise.
yield return new WaitForSecondsRealtime(0.15f);
if (_currentUserTower.NextTowerGachaLevel == null)
{
GachaLevelText.transform.DOScale(1f, 0.15f).SetUpdate(true);
var multiplier = UserService.GetTowerGachaLevelMultiplier(_currentUserTower);
switch (_currentUserTower.Tower.GachaLevelBonusType)
{
case "Attack":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText5"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Skill":
case "SkillDuration":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText7"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Speed":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText9"),Converters.FloatText((multiplier - 1) * 100));
break;
}
}
else
{
var multiplier = UserService.GetTowerGachaLevelMultiplier(_currentUserTower);
switch (_currentUserTower.Tower.GachaLevelBonusType)
{
case "Attack":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText4"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Skill":
case "SkillDuration":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText6"),Converters.FloatText((multiplier - 1) * 100));
break;
case "Speed":
GachaLevelUpText.text = string.Format(UserService.GetUIText("EarnTowerOverlayText8"),Converters.FloatText((multiplier - 1) * 100));
break;
}
}
StarContainer.transform.DOScale(1f, 0.15f).SetUpdate(true);
yield return new WaitForSecondsRealtime(0.8f);

// The level-up line slides from -370 to -350 and stays 1s before the shared fade-out at the end.
GachaLevelUpContainer.transform.localPosition = new Vector3(0, -370, 0);
GachaLevelUpContainer.transform.DOLocalMoveY(-350, 0.2f).SetEase(Ease.OutSine).SetUpdate(true);
GachaLevelUpContainer.DOFade(1f, 0.2f).SetUpdate(true);
yield return new WaitForSecondsRealtime(1f);
}
else
{
// Plain gain: the bar animates from the before-state to PieceCount / next. For example, 5 of 10
// moves from 0.4 to 0.5. The text updates only when the fill finishes. Ultra towers skip this
// step.
if (_currentUserTower.Tower.Rarity != "Ultra")
{
GachaLevelProgress.DOFillAmount(
(float) _currentUserTower.PieceCount /
_currentUserTower.NextTowerGachaLevel.PieceCount, 0.3f).SetEase(Ease.OutSine)
.SetUpdate(true)
.OnComplete(() =>
{
GachaLevelText.text = string.Format("{0}/{1}", _currentUserTower.PieceCount,
_currentUserTower.NextTowerGachaLevel.PieceCount);
GachaLevelText.transform.localScale = Vector3.one * 1.8f;
GachaLevelText.transform.DOScale(1f, 0.3f).SetUpdate(true);
});
yield return new WaitForSecondsRealtime(0.8f);
}
}

// Runs after every ending, so the target piece and RotateBg are always faded out before the loop's
// pause.
TargetPieceContainer.DOFade(0, 0.2f).SetUpdate(true);
RotateBg.DOFade(0, 0.2f).SetUpdate(true);
yield return new WaitForSecondsRealtime(0.3f);
}
}

/// <summary>
/// Rotation is a fixed step per frame, not scaled by time: RotateBg turns 0.6 degrees and Swirl 4
/// degrees clockwise each frame. Spin speed therefore follows the frame rate.
/// </summary>
public void Update()
{
if (RotateBg.gameObject.activeSelf)
RotateBg.transform.localEulerAngles =
new Vector3(0, 0, RotateBg.transform.localEulerAngles.z - 0.6f);
if (Swirl.gameObject.activeSelf)
Swirl.transform.localEulerAngles =
new Vector3(0, 0, Swirl.transform.localEulerAngles.z - 4f);
}

public void OnConfirmButtonClick()
{
// Drops clicks while the button is hidden or still fading in. During the 0.15s fade this blocks
// roughly the first 80 percent of it.
if (!ConfirmButton.gameObject.activeSelf || ConfirmButton.alpha < 0.8f) return;
BlackOverlay.DOFade(0f, 0.2f).SetUpdate(true);
// Sprite references are cleared before ViewManager releases the cached raw tower sprites these
// images were using.
TowerIcon.sprite = null;
TargetPieceTowerIcon.sprite = null;
ViewManager.RemoveAllTowerRawSprite();
SoundManager.PlayButtonGeneral();
Close();

// Closing all gacha panels skips OnGachaAnimation(false). Otherwise the panel leaves animation
// mode, and it is still closed when either named tutorial step is due to start.
if (_closeAllGachaPanel) ViewManager.TowerGachaPanelView.Close();
else
{
ViewManager.TowerGachaPanelView.OnGachaAnimation(false);

if (UserService.CheckStartTutorial("Wave1OpenEdit"))
{
ViewManager.TowerGachaPanelView.Close();
}
else if (UserService.CheckStartTutorial("Wave3OpenEdit"))
{
ViewManager.TowerGachaPanelView.Close();
}
}
SoundManager.ResumeMusic();
// The field is cleared before the call, so a second confirm or a re-entrant call cannot run the
// same callback twice.
if (_cb != null)
{
var cb = _cb;
_cb = null;
cb();
}
}
}
}
