/*
 * Pauses the game while the panel is open; on close, resuming is left to ViewManager once the
 * panel is off the stack.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class BasePausePanelView : BasePanelView
    {
        override public void Show()
        {
            base.Show();
            ViewManager.PauseGame();
        }

        override public void Close()
        {
            base.Close();
            ViewManager.CheckResumeGame();
        }
    }
}
