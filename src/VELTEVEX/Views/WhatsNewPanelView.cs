/*
 * Pause panel with release notes, a patch-note page, link buttons and an optional Facebook login
 * offer. Init fills the version and log text, sizes the log area and hides the tower popovers.
 * OnCloseButtonClick shows the popovers again, resumes wave play unless the game is in a lose,
 * finish or setup state, and runs the caller's callback once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views  {
    public class WhatsNewPanelView : BasePausePanelView
    {
        public LayoutElement LogElement;
        public Text LogTitleText;
        public Text LogTitleText2;
        public Text LogText;
        public GameObject MainContent;
        public GameObject PatchContent;
        public GameObject FBElement;
        public Text GetFreeFBGemText;
        
        private Action _cb;
        public void Init(Action cb = null)
        {
            _cb = cb;
            // Both titles get the same text, formatted with the application version.
            LogTitleText2.text = LogTitleText.text = string.Format(UserService.GetUIText("WhatsNewPanelVersionText"),VELTEVEXApplicationDetails.CurrentDetails.ApplicationVersion);
            LogText.text = UserService.GetUIText("WhatsNewPanelLogText");
            MainContent.SetActive(true);
            PatchContent.SetActive(false);
            // The login offer shows only when the player isn't logged in, the user service allows
            // it, and no save was found.
            FBElement.SetActive(!FacebookService.IsLoggedIn && UserService.CanShowFBLoginInWhatsnew() && !FacebookService.IsFoundSave );
            
            GetFreeFBGemText.text = UserService.GetUIText("GetFreeFBGemText").Replace("[SPACE]", " ");
            
            RefreshLanguage();
            
            // The height is taken after RefreshLanguage, from the log text's preferred height plus
            // 125: a 300-unit text gives a minimum of 425.
            LogElement.minHeight = LogText.preferredHeight + 125;
            
            PopoverManager.TurnOnTowerPopoverParent(false);
        }

        public void OnTTBButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenTTBLink();
        }

        public void OnEVLButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenEVLLink();
        }

        public void OnREDButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenREDLink();
        }

        public void OnMCGButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenMCGLink();
        }

        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();

            // Only these three actions are left as they are; any other goes back to WaveActive.
            if (UserService.UserData.ActionType != "WaveLose" && UserService.UserData.ActionType != "FinishMap" && UserService.UserData.ActionType != "TowerSetup")
                UserService.UpdateGameAction("WaveActive");
            
            PopoverManager.TurnOnTowerPopoverParent(true);

            if(_cb!=null)
            {
                // Cleared before the call, so the callback runs at most once and can set a new
                // one.
                Action cb = _cb;
                _cb = null;
                cb();
            }
        }

        public void OnClosePatchNoteClick()
        {
            MainContent.SetActive(true);
            PatchContent.SetActive(false);
        }
        
        public void OnPatchNoteClick()
        {
            MainContent.SetActive(false);
            PatchContent.SetActive(true);
        }
        
        public void OnFBLoginClick()
        {
            FacebookService.Login(delegate(bool result) {
                // The result is tracked for both outcomes before it is acted on.
                UserService.TapjoyTrackEvent(result?"FacebookLogin_Success":"FacebookLogin_Fail",1,0,"whatsnew");
            
                if(result)
                {
                    // On success, the panel closes first, which also runs the pending callback;
                    // then the login is recorded and a 60-gem reward panel opens.
                    OnCloseButtonClick();
                    UserService.UpdateFBLogin();
                    ViewManager.EarnPanelView.Show();
                    ViewManager.EarnPanelView.Init("Gem",60,true,delegate {ViewManager.FBLoginShotCut();});
                }
            });
        }
        
        public void OnSuggestionClick()
        {
            SoundManager.PlayButtonGeneral();
            Application.OpenURL(Common.GetMailMessage());
        }
    }
}
