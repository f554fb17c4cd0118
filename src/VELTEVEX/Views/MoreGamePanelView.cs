/*
 * Panel of four link buttons. Each plays the general button sound, then calls the matching
 * ViewManager open-link method, and Init only calls RefreshLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Melsatra;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
    public class MoreGamePanelView : BasePanelView
    {

        public void Init()
        {
            RefreshLanguage();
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
    }
}
