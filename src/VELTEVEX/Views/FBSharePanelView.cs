using System;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Offers to share a post about the game on Facebook, at most once a day
    /// (UserService.CanShareFBPost).
    /// </summary>
    public class FBSharePanelView : BasePausePanelView
    {
        private const string ShareLink = "http://m.onelink.me/VELTEVEX_LINK_ID";

        /// <summary>
        /// Called once when the panel closes, shared or not.
        /// </summary>
        private Action _cb;

        public void Init(Action cb = null)
        {
            _cb = cb;
            RefreshLanguage();
        }

        public void OnBtnShareClick()
        {
            SoundManager.PlayButtonGeneral();
            FacebookService.SharePost(ShareLink, (bool success) =>
            {
                if (success)
                {
                    UserService.UpdateFBShare(1);
                }
                Finish();
            });
        }

        public override void OnCloseButtonClick()
        {
            SoundManager.PlayButtonClose();
            Finish();
        }

        private void Finish()
        {
            Close();
            if (_cb != null)
            {
                Action cb = _cb;
                _cb = null;
                cb();
            }
        }
    }
}
