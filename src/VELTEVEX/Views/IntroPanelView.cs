/*
 * Plays the intro animation and, on its "finish" event, spawns the player, fades the animation and
 * panel out, then starts the background music, closes and destroys the panel and unloads unused
 * assets. Init registers the event callback, so it must run before any event arrives.
 */
using DG.Tweening;
using Melsatra.SocialPlatformService;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class IntroPanelView : BasePausePanelView
    {
        public IntroAnimator IntroAnimator;

        public CanvasGroup Panel;

        public void Init()
        {
            IntroAnimator.Init();
            IntroAnimator.SetEventCallback(OnIntroAnimatorEvent);
        }

        public void OnIntroAnimatorEvent(string eventName)
        {
            switch (eventName)
            {
                case "finish":
                    //close panel
                    ViewManager.MapView.SpawnPlayer();

                    // SetUpdate(true) runs both fades on unscaled time, so they still finish when
                    // Time.timeScale is 0.
                    IntroAnimator.SkeletonGraphic.DOFade(0, 0.59f).SetUpdate(true);
                    Panel.DOFade(0, 0.6f).SetUpdate(true).OnComplete(() =>
                    {
                        SoundManager.PlayMusic("background_music");
                        Close();
                        Destroy(this.gameObject);

                        Resources.UnloadUnusedAssets();
                    });

                    break;
            }
        }
    }
}
