/*
 * Base for panels that open and close by toggling their GameObject and that register with
 * ViewManager's stack of shown panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class BasePanelView : BaseUIView
    {
        public UIAnimation TransitionInAnimation;

        public bool IsShowing()
        {
            return gameObject.activeSelf;
        }

        virtual public void Show()
        {
            if (UserService != null)
            {
                UserService.SelectUserPlayerSkill(null);
            }

            // Only a hidden panel is pushed on the stack, so repeated Show calls never push it
            // twice, while the transition animation replays on each call.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                if (ViewManager != null) ViewManager.AddShowPanelToStack(this);
            }
            if(TransitionInAnimation != null)
            {
                TransitionInAnimation.Play(null);
            }
        }

        virtual public void Close()
        {
            // Goes through Dispose(true), so an override of ClearDisposables does not run on
            // close.
            Dispose(true);
            gameObject.SetActive(false);
            if (ViewManager != null) ViewManager.RemoveShowPanelInStack(this);
            StopAllCoroutines();
        }

        virtual public void OnCloseButtonClick()
        {
            SoundManager.PlayButtonClose();
            Close();
        }
    }
}
