/*
 * Thank-you panel that reports the player's choice to the Init callback. It passes true after
 * opening the link from Common.GetMailMessage and false when the close button is used; the
 * callback may be null.
 */
using UnityEngine;

namespace VELTEVEX.Views
{
    public class ThankForRatingPanelView : BasePausePanelView 
    {
        private System.Action<bool> _cb;

        public ThankForRatingPanelView() 
        {
        }
        public void Init(System.Action<bool> cb = null) 
        {
            _cb = cb;
            RefreshLanguage();
        }
        public void OnSendFeedbackClick()
        {
            SoundManager.PlayButtonGeneral();
            Application.OpenURL(Common.GetMailMessage());

            if (_cb != null)
            {
                // The callback runs before Close.
                _cb(true);
            }
            Close();
        }
        public override void OnCloseButtonClick()
        {
            if (_cb != null)
            {
                _cb(false);
            }
            base.OnCloseButtonClick();
        }
    }
}
