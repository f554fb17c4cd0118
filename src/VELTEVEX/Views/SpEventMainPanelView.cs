/*
 * Shows the special-event panel for the tower chosen by ServerEventService.TowerId. It shows the
 * tower art, hidden until the tower is owned, its star level, the ultra-stone balance and a
 * countdown that first runs to the event start and then to its end. Init must run first: it loads
 * _ut, sets the layout from ownership and event state, subscribes to UltraCurrency and starts
 * looping tweens. Update polls the remaining time, switches to the started layout and closes the
 * panel when the event ends, unless a summon animation is still playing. Close kills the tweens,
 * releases the tower sprites and fires the Init callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Melsatra;
using VELTEVEX.Business;
using System.Collections.Generic;

namespace VELTEVEX.Views
{
    public class SpEventMainPanelView : BasePausePanelView 
    {
		public Image ImageGlow;
		public GameObject UnknownTowerContainer;
		public Image ImageUnknownTower;
		public Image[] ImageUnknownGlitter;
		public GameObject OwnedTowerContainer;
		public Image[] ImageKnownGlitter;
		public Image ImageKnownTower;
		public List<Image> ImageStars;
		public GameObject SpStartedContainer;
		public Image ImageUltraStone1;
		public Text SpTimeRemainText;
		public Text UltraStoneValueText;
		public GameObject SpWaitingContainer;
		public Text SpStartRemainText;
		public Image ImageUltraStone2;
		public Text SummonAmountText;
		public Button BtnSummon;
		public Button BtnOkay;

        private System.Action _cb;
		/// <summary>
		/// Every tween RestartAnimation starts is kept here so StopAllAnimation can kill them as a
		/// group.
		/// </summary>
		private List<Tweener> _tweenerList;
		private bool _isEventStarted;
		/// <summary>
		/// Last remaining time read from ServerEventService; Update compares it with the current
		/// value to detect a change.
		/// </summary>
		private long _lastEventRemainTime;
		private UserTower _ut;
		/// <summary>
		/// True from the start of a paid summon until its gacha animation callback ends; while
		/// true, Update won't auto-close the panel.
		/// </summary>
		private bool _isSummoning;

		public SpEventMainPanelView() 
        {
        }
		/// <summary>
		/// Created lazily, so StopAllAnimation also works when no tween was ever added.
		/// </summary>
		private List<Tweener> TweenerList { get { if (_tweenerList == null) { _tweenerList = new List<Tweener>(); } return _tweenerList; } }
		public void Init(System.Action cb = null)
		{
			_cb = cb;

            _ut = UserService.GetUserTower(ServerEventService.TowerId);

			// Both images get the same sprite, so whichever container is active shows the right
			// tower.
			ImageKnownTower.sprite = ImageUnknownTower.sprite = ViewManager.GetTowerRawSprite(_ut);
			ImageUltraStone2.sprite = ImageUltraStone1.sprite = ViewManager.UIAtlas.GetSprite(_ut.Tower.UltraStoneSpriteName);
			UnknownTowerContainer.gameObject.SetActive(!_ut.IsOwned);
			OwnedTowerContainer.gameObject.SetActive(_ut.IsOwned);
			if (_ut.IsOwned)
			{
				ViewManager.UpdateGachaLevelStarList(_ut.GachaLevel, ImageStars);
			}

			// While waiting, the remaining time counts to the start; once started, it counts to
			// the end. UpdateRemainTime writes it to the matching text.
			_isEventStarted = !ServerEventService.IsEventWaitingStart();
			_lastEventRemainTime = ServerEventService.GetEventRemainTime();
			SpStartedContainer.gameObject.SetActive(_isEventStarted);
			SpWaitingContainer.gameObject.SetActive(!_isEventStarted);
			// Summon shows only when the event has started and a next gacha level exists, and Okay
			// shows otherwise, so exactly one of the two buttons is active.
			BtnSummon.gameObject.SetActive(_isEventStarted && _ut.NextTowerGachaLevel != null);
			BtnOkay.gameObject.SetActive(!BtnSummon.gameObject.activeSelf);

			UpdateSummonAmountAndRemain();
			UpdateRemainTime();

			// Re-renders the balance whenever UltraCurrency changes; AddDisposable ties the
			// subscription to the panel's disposables.
			AddDisposable(PropertyWeakSubscription.Subscribe<UserTower, int>(_ut, () => _ut.UltraCurrency, () => 
			{
				UpdateSummonAmountAndRemain();
			}));
			RestartAnimation();
			RefreshLanguage();
		}
		private void UpdateSummonAmountAndRemain()
		{
			// NextTowerGachaLevel is null at the top level; the summon amount text then keeps its
			// last value.
			if (_ut.NextTowerGachaLevel != null)
			{
				SummonAmountText.text = (_ut.NextTowerGachaLevel.PieceCount).ToString();
			}
			UltraStoneValueText.text = string.Format(UserService.GetUIText("UltraStoneValueText"), _ut.UltraCurrency);
		}
		private void UpdateRemainTime()
		{
			if (!_isEventStarted)
			{
				SpStartRemainText.text = Converters.UnitTimerText((int)_lastEventRemainTime, true, 3);
			}
			else
			{
                // Waiting shows the bare timer; started wraps it in the SpTimeRemainText format.
                SpTimeRemainText.text = string.Format(UserService.GetUIText("SpTimeRemainText"), Converters.UnitTimerText((int)_lastEventRemainTime, true, 3));
			}
		}
		private void Update()
		{
			// Does work only when the remaining time changed, so the texts aren't rebuilt on every
			// frame.
			if (gameObject.activeSelf && _lastEventRemainTime != ServerEventService.GetEventRemainTime())
			{
				// A rise in remaining time, for example from 1 to 3600, is taken as the switch
				// from the start countdown to the end countdown, so the layout flips to started.
				if (_lastEventRemainTime < ServerEventService.GetEventRemainTime())
				{
					_isEventStarted = true;
					SpStartedContainer.gameObject.SetActive(_isEventStarted);
					SpWaitingContainer.gameObject.SetActive(!_isEventStarted);
					// As in Init, a maxed tower (no next gacha level) is offered Okay, not Summon.
					BtnSummon.gameObject.SetActive(_isEventStarted && _ut.NextTowerGachaLevel != null);
					BtnOkay.gameObject.SetActive(!BtnSummon.gameObject.activeSelf);
				}
				_lastEventRemainTime = ServerEventService.GetEventRemainTime();
				UpdateRemainTime();

                // Auto-closes once the started event reaches zero, but not during a summon, so the
                // gacha callback can finish on a live panel.
                if (_isEventStarted && !_isSummoning && _lastEventRemainTime <= 0) 
                {
                    OnCloseButtonClick();
                }
			}
		}
		private void StopAllAnimation()
		{
			for (int i = 0; i < TweenerList.Count; i++)
			{
				// Kill without completing stops each tween where it is; RestartAnimation then
				// resets the rotation and colors itself.
				DG.Tweening.TweenExtensions.Kill(TweenerList[i], false);
			}
			TweenerList.Clear();
		}
        public override void Close()
        {
			// Tweens are killed first so their endless loops don't keep running on the hidden
			// images.
			StopAllAnimation();
			
			// The images drop their sprite references before RemoveAllTowerRawSprite releases the
			// raw tower sprites.
			ImageUnknownTower.sprite = ImageKnownTower.sprite = null;
			ViewManager.RemoveAllTowerRawSprite();

            base.Close();

            if (_cb != null)
            {
                // The field is cleared before the call, so a Close reached again from inside the
                // callback won't invoke it twice.
                System.Action callback = _cb;
                _cb = null;
                callback();
            }
        }
		public void OnBtnHowToPlayClick()
		{
			ViewManager.SpEventHowPanelView.Show();
			ViewManager.SpEventHowPanelView.Init(() => {});
		}
		public void OnBtnSummonNowClick()
		{
			_isSummoning = false;
			// With too few stones, this opens the currency store for the required piece count and
			// does not summon.
			if (_ut.UltraCurrency < _ut.NextTowerGachaLevel.PieceCount)
			{
				ViewManager.CurrencyStorePanelView.Show();
				ViewManager.CurrencyStorePanelView.Init("Stone", _ut.NextTowerGachaLevel.PieceCount);
			}
			else
			{
				// Set before the gacha call, so Update can't close the panel while the animation
				// plays.
				_isSummoning = true;
				var gachaInfoList = UserService.GachaTowerPiece("Stone", _ut.NextTowerGachaLevel.PieceCount, "Ultra", _ut.TowerId);
				ViewManager.ShowGachaAnimation(gachaInfoList, () => 
				{
					RestartAnimation();
					// The containers are swapped only if the unknown one was showing, that is, on
					// the first summon of a tower that wasn't owned.
					if (UnknownTowerContainer.gameObject.activeSelf) 
					{
						UnknownTowerContainer.gameObject.SetActive(!_ut.IsOwned);
						OwnedTowerContainer.gameObject.SetActive(_ut.IsOwned);
					}
					ImageKnownTower.sprite = ImageUnknownTower.sprite = ViewManager.GetTowerRawSprite(_ut);
					ViewManager.UpdateGachaLevelStarList(_ut.GachaLevel, ImageStars);
					UpdateSummonAmountAndRemain();
					// This summon reached the top level, so Okay replaces Summon.
					if (_ut.NextTowerGachaLevel == null)
					{
						BtnSummon.gameObject.SetActive(false);
						BtnOkay.gameObject.SetActive(true);
					}
					_isSummoning = false;
				});
			}
		}
		private void RestartAnimation()
		{
			StopAllAnimation();
			// Resets the rotation so every restart spins from the same angle.
			ImageGlow.rectTransform.rotation = Quaternion.identity;
			// Rotates 90 degrees every 2 seconds with incremental loops, a steady 45 degrees per
			// second forever. SetUpdate(true) runs it on unscaled time, so it still moves when
			// Time.timeScale is 0.
			TweenerList.Add(ImageGlow.transform.DORotate(new Vector3(0, 0, 90), 2.0f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true));

			if (!_ut.IsOwned)
			{
				for (int i = 0; i < ImageUnknownGlitter.Length; i++)
				{
					ImageUnknownGlitter[i].color = Color.white;
					// Each glitter starts opaque white, fades to 0 over 1 second and back,
					// forever. The 0.3-second-per-index delay staggers them, so the third glitter
					// (i = 2) starts after 0.6 seconds.
					TweenerList.Add(ImageUnknownGlitter[i].DOFade(0.0f, 1.0f).SetDelay(0.3f * i).SetLoops(-1, LoopType.Yoyo).SetUpdate(true));
				}
			}
			else
			{
				for (int i = 0; i < ImageKnownGlitter.Length; i++)
				{
					ImageKnownGlitter[i].color = Color.white;
					TweenerList.Add(ImageKnownGlitter[i].DOFade(0.0f, 1.0f).SetDelay(0.3f * i).SetLoops(-1, LoopType.Yoyo).SetUpdate(true));
				}
			}
		}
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
