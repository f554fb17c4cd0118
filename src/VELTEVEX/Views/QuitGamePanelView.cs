/*
 * Confirmation panel for quitting: Init refreshes its text, and the yes button plays a click and
 * calls Application.Quit.
 */
using UnityEngine;

namespace VELTEVEX.Views
{
    public class QuitGamePanelView : BasePausePanelView
    {
        public void Init()
        {
            RefreshLanguage();
        }

        public void OnYesButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Application.Quit();
        }
    }
}
