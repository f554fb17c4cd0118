/*
 * Shows a one-button alert with a message. It can pause the game while open, and it runs an
 * optional callback after confirmation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using VELTEVEX.Managers;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class AlertPanelView : BasePanelView
    {
        public Text AlertText;

		private Action _callback;
        private bool _needResumeGame;

        public void Init(string alertText, bool needResumeGame = false, Action callback = null)
        {
            AlertText.text = alertText;
            _needResumeGame = needResumeGame;
            _callback = callback;

            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            RefreshLanguage();
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();

            if (_needResumeGame)
            {
                ViewManager.CheckResumeGame();
            }

            // The callback runs last, after the panel has closed and after any resume check.
            if (_callback != null)
            {
                _callback();
            }
        }
    }
}
