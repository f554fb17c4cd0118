using System;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Confirms replacing the game on this device with the save found on the server.
    /// </summary>
    public class FBRestoreSavePanelView : BasePausePanelView
    {
        private FBSaveDataInfo _data;
        private Action _restoredCallback;

        public void Init(FBSaveDataInfo data, Action restoredCallback)
        {
            _data = data;
            _restoredCallback = restoredCallback;
            RefreshLanguage();
        }

        public void OnBtnYesClick()
        {
            SoundManager.PlayButtonGeneral();
            FacebookService.IsFoundSave = false;
            CommonCloud.RestoreDatabaseFromCloud(_data.Data);
            Close();
            if (_restoredCallback != null)
            {
                _restoredCallback();
            }
        }

        /// <summary>
        /// Back to the save-found panel, which is still open.
        /// </summary>
        public void OnBtnNoClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }

        public override void OnCloseButtonClick()
        {
            OnBtnNoClick();
        }
    }
}
