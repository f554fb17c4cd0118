/*
 * The close button switches the main menu back to its HUD container and hands closing to
 * ViewManager.ToggleClose instead of calling Close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class BaseTogglePanelView : BasePausePanelView
    {
        override public void OnCloseButtonClick()
        {
            SoundManager.PlayButtonClose();
            ViewManager.MainMenuView.ToggleMenuContainer("HUD");
            ViewManager.ToggleClose(this);
        }
    }
}
