/*
 * Shows a loading screen whose text is picked from the saved "language" preference or, with none
 * saved, from the system language, with English as the fallback. Two images blink in turn: Init
 * shows the first and hides the second, and Update swaps them every 0.4 seconds.
 * PlayCloseAnimation fades the content out over one second on unscaled time and then destroys the
 * object.
 */
using DG.Tweening;
using Melsatra.SocialPlatformService;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class LoadingScreenView : BasePanelView
    {
        public CanvasGroup Content;

        public Image LoadingSprite;

        public Image LoadingSprite2;

        public Text LoadingText;

        /// <summary>
        /// Seconds left until the next swap; reset to 0.4 after each one.
        /// </summary>
        private float _countdown = 0.4f;

        public void Init()
        {
            // A saved preference takes precedence over the device language.
            if(!PlayerPrefs.HasKey("language"))
            {
                if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    LoadingText.text = "載入中...";
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                {
                    LoadingText.text = "载入中...";
                }
                else if (Application.systemLanguage == SystemLanguage.French)
                {
                    LoadingText.text = "Chargement...";
                }
                else if (Application.systemLanguage == SystemLanguage.Portuguese)
                {
                    LoadingText.text = "Carregando...";
                }
                else if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    LoadingText.text = "ロード中...";
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    LoadingText.text = "불러오는 중...";
                }
                else
                {
                    LoadingText.text = "Loading...";
                }
            } else
            {
                string language = PlayerPrefs.GetString("language");

                // Any saved code not listed here falls back to English.
                if (language == "zhTW")
                {
                    LoadingText.text = "載入中...";
                }
                else if (language == "zhCN")
                {
                    LoadingText.text = "载入中...";
                }
                else if (language == "FR")
                {
                    LoadingText.text = "Chargement...";
                }
                else if (language == "PTBR")
                {
                    LoadingText.text = "Carregando...";
                }
                else if (language == "JP")
                {
                    LoadingText.text = "ロード中...";
                }
                else if (language == "KR")
                {
                    LoadingText.text = "불러오는 중...";
                }
                else
                {
                    LoadingText.text = "Loading...";
                }
            }

            // Starting state for Update: the first image opaque white and the second fully
            // transparent, so the first swap reveals the second.
            LoadingSprite.color = new Color(1, 1, 1, 1);
            LoadingSprite2.color = new Color(0, 0, 0, 0);
        }

        public void Update()
        {
            if (LoadingSprite == null && LoadingSprite2 == null)
            {
                return;
            }

            // deltaTime is scaled, so the blink stops while time scale is 0, unlike the unscaled
            // close fade.
            _countdown -= UnityEngine.Time.deltaTime;
            if (_countdown <= 0)
            {
                _countdown = 0.4f;

                // The first image's alpha decides the direction; each swap sets both colours,
                // keeping one opaque and one transparent.
                if (LoadingSprite.color.a == 1)
                {
                    LoadingSprite.color = new Color(0, 0, 0, 0);
                    LoadingSprite2.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    LoadingSprite.color = new Color(1, 1, 1, 1);
                    LoadingSprite2.color = new Color(0, 0, 0, 0);
                }
            }
        }

        public void PlayCloseAnimation()
        {
            // SetUpdate(true) lets the fade finish even when time scale is 0; the object is
            // destroyed only when the tween completes.
            Content.DOFade(0, 1.0f).SetUpdate(true).OnComplete(delegate()
            {
                Destroy(this.gameObject);
            });
        }
    }
}
