/*
 * Animates a loading label by adding zero to three dots after the localized loading text every
 * half second of real time. Init caches the text, resets the frame to 0 and starts the coroutine,
 * which loops while the object is active.
 */
using VELTEVEX.Models;
using VELTEVEX.Modules.LocalNotificationModule;
using VELTEVEX.Services;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    using AppFramework;
    using Kernys.Bson;
    using VELTEVEX.Managers;
    using VELTEVEX.ScriptableObjects;
    using System.Collections.Generic;

    public class ServerLoadingPanelView : BasePanelView
    {
        public Text LoadingText;
        string _loadingText;
        int _loadAnimationFrame;

        public void Init()
        {
            _loadingText = UserService.GetUIText("LoadingText");
            _loadAnimationFrame = 0;
            StartCoroutine(LoadingAnimation());
        }

        public IEnumerator LoadingAnimation()
        {
            while(gameObject.activeSelf)
            {
                // Frames 0 to 3 add that many dots, so the label cycles "text", "text.", "text..",
                // "text...".
                switch (_loadAnimationFrame)
                {
                    case 0:
                        LoadingText.text = string.Format("{0}", _loadingText);
                        break;
                    case 1:
                        LoadingText.text = string.Format("{0}.", _loadingText);
                        break;
                    case 2:
                        LoadingText.text = string.Format("{0}..", _loadingText);
                        break;
                    case 3:
                        LoadingText.text = string.Format("{0}...", _loadingText);
                        break;
                }

                _loadAnimationFrame += 1;
                // Wraps after frame 3 back to 0.
                if(_loadAnimationFrame > 3)
                {
                    _loadAnimationFrame = 0;
                }

                // The real-time wait keeps the dots moving even when the time scale is zero.
                yield return new WaitForSecondsRealtime(0.5f);
            }
        }
    }
}
