/*
 * A reward popup that both displays and grants a reward: each Init overload credits the user
 * through UserService while it fills the view, so a second Init call grants the reward again. The
 * overloads cover a currency amount, a buff bonus, and an amount of an event's ultra stones. When
 * needResumeGame is true, Init pauses the game and OnConfirmButtonClick later asks ViewManager to
 * resume it, then runs the stored callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    public class EarnPanelView : BasePanelView
    {
        #region Fields

        public GameObject CurrencyContainer;
        public Image RotateBg;
        public Image CurrencyIcon;
        public Text CurrencyAmountText;
        public GameObject BuffContainer;
        public Image BuffIcon;
        public Text BuffAmountText;

        private bool _needResumeGame;
        private Action _cb;

        #endregion

        #region Methods

        public void Init(string currencyType, long amount, bool needResumeGame = false, Action cb = null)
        {
            _cb = cb;
            _needResumeGame = needResumeGame;

            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            // An empty currency type shows and grants nothing but still stores the callback and
            // the resume flag.
            if (currencyType != string.Empty)
            {
                CurrencyContainer.SetActive(true);
                BuffContainer.SetActive(false);

                CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(Business.CurrencyIcon.GetIconName(currencyType));
                CurrencyAmountText.text = "x" + Converters.ShortenNumberText(amount);
                CurrencyAmountText.color = ViewManager.GetCurrencyColor(currencyType);

                UserService.EarnCurrency(currencyType, amount);
            }

            RefreshLanguage();
        }

        public void Init(Bonus buffBonus, bool needResumeGame = false)
        {
            _needResumeGame = needResumeGame;

            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            if (buffBonus != null)
            {
                CurrencyContainer.SetActive(false);
                BuffContainer.SetActive(true);

                BuffIcon.sprite = ViewManager.IconAtlas.GetSprite("icon_" + buffBonus.BonusType.ToLower());
                // The shown count is BaseAmount plus one, e.g. a BaseAmount of 2 shows x3.
                BuffAmountText.text = "x" + (buffBonus.BaseAmount + 1).ToString();
                UserService.AddUserBonus(buffBonus);
            }

            RefreshLanguage();
        }

        public void Init(int eventId, int amount, bool needResumeGame = false, Action cb = null)
        {
            _cb = cb;
            _needResumeGame = needResumeGame;

            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            // If no user event matches, the containers keep their previous state and nothing is
            // granted.
            var userEvent = UserService.GetUserEvent(eventId);
            if (userEvent != null)
            {
                CurrencyContainer.SetActive(true);
                BuffContainer.SetActive(false);

                var userTower = UserService.GetUserTower(userEvent.Event.TowerId);
                CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(userTower.Tower.UltraStoneSpriteName);
                CurrencyAmountText.text = "x" + Converters.ShortenNumberText(amount);
                CurrencyAmountText.color = Color.white;

                UserService.UpdateUltraStoneAndCaught(eventId, amount, 0);
            }

            RefreshLanguage();
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            // The panel closes before the game is resumed and before the callback runs.
            Close();

            if (_needResumeGame)
            {
                ViewManager.CheckResumeGame();
            }

            if (_cb != null)
            {
                // The callback is cleared before it runs, so it fires only once, even if it opens
                // this panel again and stores a new one.
                var delegateCopy = _cb;
                _cb = null;
                delegateCopy();
            }
        }

        public void Update()
        {
            // Lowers the z angle by 0.6 degrees per frame while the background is active, so the
            // speed follows the frame rate, e.g. 36 degrees a second at 60 frames.
            if (RotateBg.gameObject.activeSelf)
                RotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.6f);
        }

        #endregion
    }
}
