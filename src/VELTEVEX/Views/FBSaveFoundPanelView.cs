using System;
using UnityEngine.UI;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Shows the save found on the server after a Facebook login and lets the player restore it
    /// (through FBRestoreSavePanelView) or keep the game on this device, which then overwrites
    /// the server save.
    /// </summary>
    public class FBSaveFoundPanelView : BasePausePanelView
    {
        public Text CoinsText;
        public Text GemsText;
        public Text OrbsText;
        public Text OwnedTowerText;

        private FBSaveDataInfo _data;
        private Action _cb;

        public void Init(FBSaveDataInfo data, Action cb)
        {
            _data = data;
            _cb = cb;
            CoinsText.text = data.Coins.ShortenNumberText();
            GemsText.text = data.Gems.ShortenNumberText();
            OrbsText.text = data.Orbs.ShortenNumberText();
            OwnedTowerText.text = data.OwnedTower.ToString();
            RefreshLanguage();
        }

        public void OnBtnRestoreClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.FBRestoreSavePanelView.Show();
            ViewManager.FBRestoreSavePanelView.Init(_data);
        }

        public void OnBtnKeepClick()
        {
            SoundManager.PlayButtonGeneral();
            // The found save is dealt with, so SaveData uploads again, starting with this device's
            // game.
            FacebookService.IsFoundSave = false;
            FacebookService.SaveData((bool success) => { });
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
