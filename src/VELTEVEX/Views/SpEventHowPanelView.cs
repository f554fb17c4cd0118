/*
 * Shows the rules panel for the current special event, with its enemy, the reward tower and the
 * user's stone balance. Init reads the event's tower and enemy from the server event service and
 * builds the looping glow and glitter tweens. It then picks the countdown to show, either until
 * the event starts or until it ends. Update polls the remaining time every frame and switches from
 * the waiting view to the started view when that time jumps upward. Close kills the tweens and
 * runs the callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using DG.Tweening;
using System.Collections.Generic;
namespace VELTEVEX.Views
{
    public class SpEventHowPanelView : BasePausePanelView
    {

        public Image ImageKnomes;
        public Image ImageUltraStone1;
        public Image ImageUltraStoneGlow;
        public Image[] ImageGlitter;
        public Image ImageTower;
        public Image ImageUnknown;
        public Image ImageTowerGlow;
        public Text ResultTipText;
        public GameObject SpStartedContainer;
        public Image ImageUltraStone2;
        public Text SpTimeRemainText;
        public Text UltraStoneValueText;
        public GameObject SpWaitingContainer;
        public Text SpStartRemainText;


        /// <summary>
        /// Callback run once by Close; it is cleared before it is invoked.
        /// </summary>
        System.Action _cb;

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

        void StopAllAnimation()
        {
            for (var i = 0; i < TweenerList.Count; i++)
            {
                TweenerList[i].Kill();
            }
            TweenerList.Clear();
        }

        public void Init(System.Action cb = null)
        {
            this._cb = cb;

            // The tower record is read again on each Init, so ownership and the stone balance are
            // current every time the panel opens.
            var userTower = UserService.GetUserTower(ServerEventService.TowerId);

            // Clears tweens left from a previous Init before new ones are added.
            StopAllAnimation();

            ImageKnomes.sprite = ViewManager.GetEnemySprite(ServerEventService.EnemyId);

            Common.AdjustSpriteImage(ImageKnomes);

            ImageUltraStone1.sprite = ImageUltraStone2.sprite = ViewManager.UIAtlas.GetSprite(userTower.Tower.UltraStoneSpriteName);
            ImageUltraStoneGlow.color = userTower.Tower.UltraGlowColor;

            ImageTower.sprite = ViewManager.GetTowerSprite(userTower);

            Common.AdjustSpriteImage(ImageTower);

            // An unowned tower is drawn as a black silhouette with the unknown marker over it.
            if (userTower.IsOwned)
            {
                ImageUnknown.gameObject.SetActive(false);
                ImageTower.color = Color.white;
            }
            else
            {
                ImageUnknown.gameObject.SetActive(true);
                ImageTower.color = Color.black;
            }

            // The remaining time is stored here so that Update can detect changes and tell the two
            // countdowns apart.
            _isEventStarted = !ServerEventService.IsEventWaitingStart();
            _lastEventRemainTime = ServerEventService.GetEventRemainTime();
            this.SpStartedContainer.gameObject.SetActive(_isEventStarted);
            this.SpWaitingContainer.gameObject.SetActive(!_isEventStarted);


            UpdateRemainTime();



            UltraStoneValueText.text = string.Format(UserService.GetUIText("UltraStoneValueText"), userTower.UltraCurrency);

            ResultTipText.text = string.Format(UserService.GetUIText("ResultTipText"), UserService.GetTowerText("Name", userTower.TowerId));

            ImageUltraStoneGlow.transform.rotation = Quaternion.identity;
            ImageTowerGlow.transform.rotation = Quaternion.identity;

            TweenerList.Add(ImageUltraStoneGlow.transform.DORotate(new Vector3(0, 0, 90), 2, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true));

            for (var i = 0; i < ImageGlitter.Length; i++)
            {
                ImageGlitter[i].color = Color.white;
                TweenerList.Add(ImageGlitter[i].DOFade(0, 1).SetDelay(0.3f * i).SetLoops(-1, LoopType.Yoyo).SetUpdate(true));
            }

            TweenerList.Add(ImageTowerGlow.transform.DORotate(new Vector3(0, 0, 90), 2, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true));



            RefreshLanguage();
        }

        bool _isEventStarted;

        /// <summary>
        /// Remaining seconds last read from the service. It is cast to int for display.
        /// </summary>
        long _lastEventRemainTime;

        /// <summary>
        /// Writes the time only into the text of the phase that is visible, either the start
        /// countdown or the formatted end countdown.
        /// </summary>
        void UpdateRemainTime()
        {
            {
                if (!_isEventStarted)
                {
                    this.SpStartRemainText.text = Converters.UnitTimerText((int)_lastEventRemainTime, true);
                }
                else
                {
                    this.SpTimeRemainText.text = string.Format(UserService.GetUIText("SpTimeRemainText"), Converters.UnitTimerText((int)_lastEventRemainTime, true));
                }
            }
        }


        /// <summary>
        /// The text is refreshed only when the service value changes, not on every frame. A rise in
        /// the value is taken as the start-to-end countdown switch. For example, a cached 5
        /// followed by a reading of 3600 marks the event as started. This switch only goes one way;
        /// a later drop never returns the panel to the waiting view.
        /// </summary>
        void Update()
        {
            if (this.gameObject.activeSelf)
            {
                if (this._lastEventRemainTime != ServerEventService.GetEventRemainTime())
                {
                    if (_lastEventRemainTime < ServerEventService.GetEventRemainTime())
                    {
                        _isEventStarted = true;
                        this.SpStartedContainer.gameObject.SetActive(_isEventStarted);
                        this.SpWaitingContainer.gameObject.SetActive(!_isEventStarted);
                    }
                    this._lastEventRemainTime = ServerEventService.GetEventRemainTime();
                    UpdateRemainTime();
                }
            }
        }

        public void OnBtnGotIt()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }
        /// <summary>
        /// Stops the looping tweens before the base close and runs the callback once at most,
        /// clearing it first.
        /// </summary>
        public override void Close()
        {
            StopAllAnimation();
            base.Close();
            if (this._cb != null)
            {
                var tempCb = _cb;
                _cb = null;
                tempCb();
            }
        }
    }
}
