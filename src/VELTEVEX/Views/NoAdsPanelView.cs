/*
 * Panel whose Init does nothing; its confirm button plays the general button sound and closes the
 * panel.
 */
using DG.Tweening;
using VELTEVEX.Business;
using Melsatra;
using UnityEngine;

namespace VELTEVEX.Views
{
    public class NoAdsPanelView : BasePanelView
    {
        public void Init()
        {
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }

    }
}
