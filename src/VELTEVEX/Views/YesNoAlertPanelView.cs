/*
 * Two-button confirmation panel that reports the choice to a callback and can pause the game while
 * it is open.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views  {
    public class YesNoAlertPanelView : BasePanelView {
        public Text TitleText;
        public Text AlertText;
        public Text YesText;
        public Text NoText;
        
        private Action<bool> _cb;
        private bool _needResume;

        public void Init(string titleText,string alertText,string yesText,string noText,Action<bool> cb,bool needResume = false)
        {
            _cb = cb;
            TitleText.text = titleText;
            AlertText.text = alertText;
            YesText.text = yesText;
            NoText.text = noText;
            _needResume = needResume;
            // With needResume set, the game pauses now, and OnBtnClick asks for the resume after
            // closing.
            if (_needResume)
            {
                ViewManager.PauseGame();
            }
        }

        public void OnBtnYesClick()
        {
            OnBtnClick(true);
        }

        public void OnBtnNoClick()
        {
            OnBtnClick(false);
        }

        public void OnBtnClick(bool yes)
        {
            SoundManager.PlayButtonGeneral();
            // Closes and resumes before the callback, so the callback can open another panel. The
            // callback is cleared first, so it runs once per Init.
            Close();
            if (_needResume)
            {
                ViewManager.CheckResumeGame();
            }
            if(_cb!=null)
            {
                Action<bool> cb = _cb;
                _cb = null;
                cb(yes);
            }
        }
    }
}
