/*
 * Animates a loading label that cycles through one, two and three trailing dots every half second
 * of real time. The base word comes from the saved "language" preference or, without one, the
 * system language; only the two Chinese variants are localised and every other language uses
 * English. Init sets the word and starts the coroutine.
 */
using System.Collections;
using Melsatra.SocialPlatformService;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class LoadingTextView : BasePanelView
    {
        private string _loading;

        public Text LoadingText;

        private int _loadAnimationFrame = 0;

        public void Init()
        {
            if(!PlayerPrefs.HasKey("language"))
            {
                if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    _loading = "載入中";
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                {
                    _loading = "载入中";
                }
                else 
                {
                     _loading = "Loading";
                }
            } else
            {
                string language = PlayerPrefs.GetString("language");
                if (language == "zhTW")
                {
                    _loading = "載入中";
                }
                else if (language == "zhCN")
                {
                    _loading = "载入中";
                }
                else 
                {
                     _loading = "Loading";
                }
            }

            StartCoroutine(LoadingAnimation());
        }

        public IEnumerator LoadingAnimation()
        {
            while (gameObject.activeSelf)
            {
                switch (_loadAnimationFrame)
                {
                    case 0:
                        LoadingText.text = string.Format("{0}.", _loading);
                        break;
                    case 1:
                        LoadingText.text = string.Format("{0}..", _loading);
                        break;
                    case 2:
                        LoadingText.text = string.Format("{0}...", _loading);
                        break;
                }

                // The frame wraps 0, 1, 2, 0, so after three dots the next text shows one dot
                // again.
                _loadAnimationFrame = (_loadAnimationFrame + 1) % 3;
                // A realtime wait keeps the dots moving when time scale is 0.
                yield return new WaitForSecondsRealtime(0.5f);
            }

            yield break;
        }
    }
}
