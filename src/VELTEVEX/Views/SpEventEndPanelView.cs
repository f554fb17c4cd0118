/*
 * Shows the results panel at the end of a special event, with the enemies caught, the stones
 * earned and the event's reward tower. Init reads the user's tower record once and keeps it in
 * _ut. The panel then shows either the unknown or the owned tower view, and either a summon button
 * or an okay button. Summoning spends stones through the gacha service and, after the gacha
 * animation, redraws the same parts from the updated _ut. Every looping tween is kept in one list
 * so that a restart or Close can kill them all. Close clears _ut, so no button handler may run
 * after it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using DG.Tweening;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class SpEventEndPanelView : BasePausePanelView
    {
        public Image ImageEnemy;
        public Text CaughtText;
        public Text UltraStonesEarnedText;
        public Image ImageGlow;
        public GameObject UnknownTowerContainer;
        public Image ImageUnknownTower;
        public Image[] ImageUnknownGlitter;
        public GameObject OwnedTowerContainer;
        public Image[] ImageKnownGlitter;
        public Image ImageKnownTower;
        public List<Image> ImageStars;

        public Image ImageUltraStone1;
        public Text UltraStoneValueText;
        public Image ImageUltraStone2;
        public Text SummonAmountText;

        public Button BtnSummon;
        public Button BtnOkay;

        public Text ReturnText;

        /// <summary>
        /// Callback run once by Close; it is cleared before it is invoked.
        /// </summary>
        System.Action _cb;
        /// <summary>
        /// Holds every looping tween this panel starts, so that StopAllAnimation can kill all of
        /// them together.
        /// </summary>
        List<Tweener> _tweenerList;
        List<Tweener> TweenerList
        {
            get
            {
                if (_tweenerList == null)
                {
                    _tweenerList = new List<Tweener>();
                }
                return _tweenerList;
            }
        }
        UserTower _ut;
        /// <summary>
        /// The tower record must be loaded first, because the sprites, the containers, the stars
        /// and the buttons all read it.
        /// </summary>
        public void Init(UserEvent userEvent, System.Action cb = null)
        {
            _cb = cb;

            _ut = UserService.GetUserTower(userEvent.Event.TowerId);

            CaughtText.text = userEvent.KnomesCaught.ToString();
            UltraStonesEarnedText.text = userEvent.UltraStoneEarn.ToString();

            ImageEnemy.sprite = ViewManager.GetEnemySprite(userEvent.Event.EnemyId);
            ImageEnemy.SetNativeSize();
            Common.AdjustSpriteImage(ImageEnemy);
            ImageUnknownTower.sprite = ImageKnownTower.sprite = ViewManager.GetTowerRawSprite(_ut);
            ImageUltraStone1.sprite = ImageUltraStone2.sprite = ViewManager.UIAtlas.GetSprite(_ut.Tower.UltraStoneSpriteName);


            UnknownTowerContainer.gameObject.SetActive(!_ut.IsOwned);
            OwnedTowerContainer.gameObject.SetActive(_ut.IsOwned);
            if (_ut.IsOwned)
            {
                ViewManager.UpdateGachaLevelStarList(_ut.GachaLevel, ImageStars);
            }
            UpdateSummonAmount();

            // Summon shows only when a next gacha level exists and the stone balance covers its
            // piece count; the okay button takes its place in every other case. For example, 30
            // stones against a cost of 40 shows Okay.
            BtnSummon.gameObject.SetActive(_ut.NextTowerGachaLevel != null && _ut.UltraCurrency >= _ut.NextTowerGachaLevel.PieceCount);
            BtnOkay.gameObject.SetActive(!BtnSummon.gameObject.activeSelf);


            ReturnText.text = string.Format(UserService.GetUIText("ReturnText"), UserService.GetTowerText("Name", this._ut.TowerId));
            RestartAnimation();
            RefreshLanguage();
        }

        /// <summary>
        /// Kills the old tweens before adding new ones so loops do not pile up on repeated calls.
        /// The glow turns 90 degrees every 2 s and keeps adding to its angle forever. The glitters
        /// fade out and back in, each starting 0.3 s after the one before it (i=2 starts at 0.6 s).
        /// Only the glitter set that matches the current ownership is animated.
        /// </summary>
        void RestartAnimation()
        {
            StopAllAnimation();
            ImageGlow.rectTransform.rotation = Quaternion.identity;
            TweenerList.Add(ImageGlow.transform.DORotate(new Vector3(0, 0, 90), 2, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true));
            if (!_ut.IsOwned)
            {
                for (var i = 0; i < ImageUnknownGlitter.Length; i++)
                {
                    ImageUnknownGlitter[i].color = Color.white;
                    TweenerList.Add(ImageUnknownGlitter[i].DOFade(0, 1).SetDelay(0.3f * i).SetLoops(-1, LoopType.Yoyo).SetUpdate(true));
                }
            }
            else
            {
                for (var i = 0; i < ImageKnownGlitter.Length; i++)
                {
                    ImageKnownGlitter[i].color = Color.white;
                    TweenerList.Add(ImageKnownGlitter[i].DOFade(0, 1).SetDelay(0.3f * i).SetLoops(-1, LoopType.Yoyo).SetUpdate(true));
                }
            }
        }
        /// <summary>
        /// Leaves the summon cost text unchanged when there is no next gacha level, and does
        /// nothing after Close has cleared _ut.
        /// </summary>
        void UpdateSummonAmount()
        {
            if (_ut != null)
            {
                if (_ut.NextTowerGachaLevel != null)
                {
                    SummonAmountText.text = _ut.NextTowerGachaLevel.PieceCount.ToString();
                }
                UltraStoneValueText.text = string.Format(UserService.GetUIText("UltraStoneValueText"), _ut.UltraCurrency);

            }
        }
        void StopAllAnimation()
        {
            for (var i = 0; i < TweenerList.Count; i++)
            {
                TweenerList[i].Kill();
            }
            TweenerList.Clear();
        }
        /// <summary>
        /// Runs the same cleanup as the other exit paths: tweens stop, the tower sprites are
        /// released, and the record is dropped before the base close. The callback is cleared
        /// before it is called, so a second Close from inside it cannot run it twice.
        /// </summary>
        public override void Close()
        {
            StopAllAnimation();
            ImageUnknownTower.sprite = ImageKnownTower.sprite = null;
            ViewManager.RemoveAllTowerRawSprite();
            _ut = null;

            base.Close();
            if (this._cb != null)
            {
                var tempCb = _cb;
                _cb = null;
                tempCb();
            }
        }
        /// <summary>
        /// The cost is read from the next gacha level, so this handler relies on the button only
        /// being shown while that level exists.
        /// </summary>
        public void OnBtnSummonNowClick()
        {
            var gachaInfoList = UserService.GachaTowerPiece(
                CurrencyType.Stone, _ut.NextTowerGachaLevel.PieceCount, ShopType.Ultra, _ut.TowerId);
            ViewManager.ShowGachaAnimation(gachaInfoList, () =>
            {
                // Swaps the containers only while the unknown view is showing, so a tower that was
                // already owned stays in the owned view.
                if (UnknownTowerContainer.gameObject.activeSelf)
                {
                    UnknownTowerContainer.gameObject.SetActive(!_ut.IsOwned);
                    OwnedTowerContainer.gameObject.SetActive(_ut.IsOwned);
                }
                ImageUnknownTower.sprite = ImageKnownTower.sprite = ViewManager.GetTowerRawSprite(_ut);

                ViewManager.UpdateGachaLevelStarList(_ut.GachaLevel, ImageStars);
                UpdateSummonAmount();

                BtnSummon.gameObject.SetActive(_ut.NextTowerGachaLevel != null && _ut.UltraCurrency >= _ut.NextTowerGachaLevel.PieceCount);
                BtnOkay.gameObject.SetActive(!BtnSummon.gameObject.activeSelf);

                RestartAnimation();
            });


        }
        /// <summary>
        /// Show runs before Init, so the detail panel is active when it receives the tower.
        /// </summary>
        public void OnBtnMonsterDetailClick()
        {
            ViewManager.TowerDetailPanelView.Show();
            ViewManager.TowerDetailPanelView.Init(_ut);
        }
        public void OnBtnOkayClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }
    }
}
