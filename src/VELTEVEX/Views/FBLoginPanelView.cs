using System;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Asks the player to connect Facebook. After a login it looks for a save on the server; a save
    /// found there is marked (IsFoundSave) so nothing overwrites it until the player has chosen.
    /// </summary>
    public class FBLoginPanelView : BasePausePanelView
    {
        /// <summary>
        /// Gets whether the player is logged in and the save found on the server, if any. Called
        /// once, after the panel has closed.
        /// </summary>
        private Action<bool, FBSaveDataInfo> _cb;

        public void Init(Action<bool, FBSaveDataInfo> cb)
        {
            _cb = cb;
            RefreshLanguage();
        }

        /// <summary>
        /// Also called by ViewManager.FBLoginShotCut for a player already logged in, who skips the
        /// login.
        /// </summary>
        public void OnBtnConnectNowClick()
        {
            SoundManager.PlayButtonGeneral();
            if (FacebookService.IsLoggedIn)
            {
                GetSaveData();
                return;
            }

            FacebookService.Login((bool success) =>
            {
                if (success)
                {
                    GetSaveData();
                }
                else
                {
                    Finish(false, null);
                }
            });
        }

        /// <summary>
        /// Closing counts as not logged in.
        /// </summary>
        public override void OnCloseButtonClick()
        {
            SoundManager.PlayButtonClose();
            Finish(false, null);
        }

        private void GetSaveData()
        {
            FacebookService.GetData((bool success, FBSaveDataInfo data) =>
            {
                if (data != null)
                {
                    FacebookService.IsFoundSave = true;
                }
                Finish(true, data);
            });
        }

        private void Finish(bool logined, FBSaveDataInfo data)
        {
            Close();
            if (_cb != null)
            {
                Action<bool, FBSaveDataInfo> cb = _cb;
                _cb = null;
                cb(logined, data);
            }
        }
    }
}
