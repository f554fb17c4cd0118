/*
 * Rating prompt that reports the player's choice through an optional callback. Five stars opens
 * the store page and passes true; one to four stars or the close button pass false. The star
 * buttons close the panel themselves.
 */
using System;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class RateUsPanelView : BasePausePanelView
    {
        /// <summary>
        /// Stored by Init and may be null, so every call checks it first.
        /// </summary>
        private Action<bool> _cb;

        public void Init(Action<bool> cb = null)
        {
            _cb = cb;
            RefreshLanguage();
        }

        public void OnFiveStarClick()
        {
            SoundManager.PlayButtonGeneral();
            Common.GoToStorePage();
            if(_cb != null)
                _cb(true);
            Close();
        }

        public void OnOneToFourStarClick()
        {
            SoundManager.PlayButtonGeneral();
            if(_cb != null)
                _cb(false);
            Close();
        }

        public override void OnCloseButtonClick()
        {
            if (_cb != null)
                _cb(false);
            base.OnCloseButtonClick();
        }
    }
}
