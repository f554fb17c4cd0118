using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Confirms replacing the game on this device with the save found on the server.
    /// </summary>
    public class FBRestoreSavePanelView : BasePausePanelView
    {
        private FBSaveDataInfo _data;

        public void Init(FBSaveDataInfo data)
        {
            _data = data;
            RefreshLanguage();
        }

        /// <summary>
        /// The game starts again from the restored save, so nothing waiting on the save-found
        /// panel is called back.
        /// </summary>
        public void OnBtnYesClick()
        {
            SoundManager.PlayButtonGeneral();
            FacebookService.IsFoundSave = false;
            CommonCloud.RestoreDatabaseFromCloud(_data.Data);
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
