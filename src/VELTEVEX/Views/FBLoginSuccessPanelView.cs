using System;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Confirms the Facebook connection.
    /// </summary>
    public class FBLoginSuccessPanelView : BasePausePanelView
    {
        private Action _cb;

        public void Init(Action cb)
        {
            _cb = cb;
            RefreshLanguage();
        }

        public void OnBtnOKClick()
        {
            SoundManager.PlayButtonGeneral();
            // Closes before the callback, which may open the save-found panel.
            Close();
            if (_cb != null)
            {
                Action cb = _cb;
                _cb = null;
                cb();
            }
        }

        public override void OnCloseButtonClick()
        {
            OnBtnOKClick();
        }
    }
}
