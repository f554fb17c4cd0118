/*
 * Shows a cloud save panel in one of two modes: a backup view that uploads the save through
 * CloudService and then swaps to a result view, or a restore view that hands the player's yes or
 * no to a caller-supplied callback. Init must run first. It records the mode and callback, picks a
 * language code, and fills the visible container's texts from per-language dictionaries keyed by
 * that code. The upload handler reads the same code when the upload result arrives, and the result
 * view is only shown from inside that completion callback.
 */
using System;
using System.Collections.Generic;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class CloudActionPanelView : BasePanelView
    {
        #region Fields

        /// <summary>
        /// Backing field for the CloudService property; it stays null until the property is first
        /// read.
        /// </summary>
        private VELTEVEX.Services.CloudService _CloudService;

        public GameObject ResultContainer;
        public Text ResultText;
        public Text ResultDescriptionText;
        public Image ResultIcon;
        public Text ConfirmButtonText;

        //backup ui
        public GameObject BackupContainer;
        public Text BackupText;
        public Text BackupDescriptionText;
        public Text LastUploadText;
        public Text UploadButtonText;

        /// <summary>
        /// Every dictionary in this panel maps a language code to display text and is indexed with
        /// _language, so each one must hold every code Init can set, since indexing a Dictionary
        /// with a missing key throws KeyNotFoundException. This one is the label placed before the
        /// stored last upload value, both in the backup view and in the success message.
        /// </summary>
        private Dictionary<string, string> CloudActionPanelText1 = new Dictionary<string, string>
        {
            {"EN", "Last upload:"},
            {"zhTW", "最後上傳時間:"},
            {"zhCN", "最后上传时间:"},
            {"FR", "Dernier chargement\u00A0:"},
            {"PTBR", "Último upload:"},
            {"JP", "更新:"},
            {"KR", "마지막 업로드:"}
        };

        // "EN", "zhTW", "zhCN", "FR", "PTBR", "JP", "KR"
        private Dictionary<string, string> CloudActionPanelText2 = new Dictionary<string, string>
        {
            {"EN", "Cloud save success!"},
            {"zhTW", "雲端儲存成功!"},
            {"zhCN", "云端储存成功!"},
            {"FR", "Sauvegarde dans le cloud réussie\u00A0!"},
            {"PTBR", "Salvo na nuvem com sucesso!"},
            {"JP", "クラウドセーブ 完了！"},
            {"KR", "클라우드 저장 성공!"}
        };

        // "EN", "zhTW", "zhCN", "FR", "PTBR", "JP", "KR"
        private Dictionary<string, string> CloudActionPanelText3 = new Dictionary<string, string>
        {
            {"EN", "Cloud save failed!"},
            {"zhTW", "雲端儲存失敗!"},
            {"zhCN", "云端储存失败!"},
            {"FR", "Échec de la sauvegarde dans le cloud\u00A0!"},
            {"PTBR", "Falha ao salvar na nuvem!"},
            {"JP", "クラウドセーブ 失敗！"},
            {"KR", "클라우드 저장 실패!"}
        }; 

        // "EN", "zhTW", "zhCN", "FR", "PTBR", "JP", "KR"
        private Dictionary<string, string> CloudActionPanelText4 = new Dictionary<string, string>
        {
            {"EN", "Cloud save failed, go to Settings > iCloud to check if you have signed into iCloud."},
            {"zhTW", "雲端儲存失敗! 請重新登入iCloud。"},
            {"zhCN", "云端储存失败! 请重新登入iCloud。"},
            {"FR", "La sauvegarde dans le cloud a échoué, allez à Paramètres > iCloud pour vérifier si vous êtes connecté(e) à iCloud."},
            {"PTBR", "Não foi possível salvar na nuvem, vá em Ajustes > iCloud para verificar se está conectado ao iCloud."},
            {"JP", "クラウドセーブができませんでした。 「設定」>「iCloud」で、iCloud にサインインしているかご確認ください"},
            {"KR", "클라우드 저장 실패. 설정 > iCloud로 가서 iCloud에 로그인되어 있는지 확인하세요."}
        };  

        // "EN", "zhTW", "zhCN", "FR", "PTBR", "JP", "KR"
        private Dictionary<string, string> CloudConfirmText = new Dictionary<string, string>
        {
            {"EN", "OKAY"},
            {"zhTW", "好"},
            {"zhCN", "好"},
            {"FR", "OK"},
            {"PTBR", "OK"},
            {"JP", "OK"},
            {"KR", "확인"}
        }; 

        /// <summary>
        /// This title and the description below fill the backup view; Init writes them only when
        /// restore is false.
        /// </summary>
        private Dictionary<string, string> CloudActionPanelText5 = new Dictionary<string, string>
        {
            {"EN", "Cloud Save"},
            {"zhTW", "雲端儲存"},
            {"zhCN", "云端储存"},
            {"FR", "Sauvegarde dans le cloud"},
            {"PTBR", "Salvar na nuvem"},
            {"JP", "クラウドセーブ"},
            {"KR", "클라우드 저장"}
        };

        private Dictionary<string, string> CloudActionPanelText6 = new Dictionary<string, string>
        {
            {"EN", "After your first upload, your save will be automatically uploaded in the future."},
            {"zhTW", "在第一次儲存成功後, 我們將定期備份你的遊戲記錄。"},
            {"zhCN", "在第一次储存成功后, 我们将定期备份你的游戏记录。"},
            {"FR", "Après votre premier chargement, vos futures sauvegardes seront automatiquement chargées."},
            {"PTBR", "Após o primeiro upload, os jogos salvos serão carregados automaticamente no futuro."},
            {"JP", "一度アップロードを行えば、その後は 自動で定期的にアップロードされます"},
            {"KR", "처음으로 업로드를 하면, 그 뒤부터는 자동으로 저장이 업로드됩니다."}
        };

        //  "EN", "zhTW", "zhCN", "FR", "PTBR", "JP", "KR"
        private Dictionary<string, string> CloudUploadText = new Dictionary<string, string>
        {
            {"EN", "Upload"},
            {"zhTW", "上傳"},
            {"zhCN", "上传"},
            {"FR", "Charger"},
            {"PTBR", "Upload"},
            {"JP", "アップロード"},
            {"KR", "업로드"}
        }; 



        //restore
        public GameObject RestoreContainer;
        public Text RestoreText;
        public Text RestoreDescriptionText;
        public Text RestoreDescriptionText2;
        public Text RejectButtonText;
        public Text RestoreButtonText;

        /// <summary>
        /// These three texts and the two button labels below fill the restore view; Init writes
        /// them only when restore is true.
        /// </summary>
        private Dictionary<string, string> CloudActionPanelText7 = new Dictionary<string, string>
        {
            {"EN", "Cloud Restore"},
            {"zhTW", "復原遊戲記錄"},
            {"zhCN", "复原游戏记录"},
            {"FR", "Restaurer le cloud"},
            {"PTBR", "Restaurar da nuvem"},
            {"JP", "クラウド復元"},
            {"KR", "클라우드 복원"}
        };

        private Dictionary<string, string> CloudActionPanelText8 = new Dictionary<string, string>
        {
            {"EN", "We have detected a uploaded cloud version of the game, use that saved file?"},
            {"zhTW", "我們找到你有上傳了的遊戲記錄, 是否使用?"},
            {"zhCN", "我们找到你有上传了的游戏记录, 是否使用?"},
            {"FR", "Nous avons détecté une version du jeu dans le cloud, utiliser ce fichier sauvegardé\u00A0?"},
            {"PTBR", "Nós detectamos uma versão do jogo na nuvem, quer usar esse arquivo salvo?"},
            {"JP", "クラウドにアップロードされているセーブデータを 発見しました。そのセーブファイルを使いますか？"},
            {"KR", "업로드된 클라우드 버전이 발견되었습니다. 해당 저장 파일을 사용하시겠습니까?"}
        };

        private Dictionary<string, string> CloudActionPanelText9 = new Dictionary<string, string>
        {
            {"EN", "You can restore once per day!"},
            {"zhTW", "每天只可以上傳一次。"},
            {"zhCN", "每天只可以上传一次。"},
            {"FR", "Vous pouvez restaurer une fois par jour\u00A0!"},
            {"PTBR", "Você pode restaurar uma vez por dia!"},
            {"JP", "復元は1日に1度しかできません！"},
            {"KR", "복원은 하루에 한 번만 할 수 있습니다!"}
        };

        private Dictionary<string, string> CloudRejectText = new Dictionary<string, string>
        {
            {"EN", "No Thanks"},
            {"zhTW", "不用了"},
            {"zhCN", "不用了"},
            {"FR", "Non, merci"},
            {"PTBR", "Não, obrigado"},
            {"JP", "見ないよ"},
            {"KR", "괜찮습니다"}
        };

        private Dictionary<string, string> CloudRestoreText = new Dictionary<string, string>
        {
            {"EN", "Restore"},
            {"zhTW", "使用"},
            {"zhCN", "使用"},
            {"FR", "Restaurer"},
            {"PTBR", "Restaurar"},
            {"JP", "復元"},
            {"KR", "복원"}
        };

        /// <summary>
        /// Receives true from the restore button and false from the reject button.
        /// </summary>
        private Action<bool> _restoreCallback;
        /// <summary>
        /// Selects which view Init shows; true by default and overwritten by every Init call.
        /// </summary>
        private bool _restore = true;
        /// <summary>
        /// Dictionary key for all texts; EN until Init picks a code.
        /// </summary>
        private string _language = "EN";

        #endregion

        #region Properties

        /// <summary>
        /// Resolved on first access and cached, so the lookup repeats only while it has returned
        /// null.
        /// </summary>
        public CloudService CloudService
        {
            get
            {
                if (_CloudService == null)
                {
                    _CloudService = SC.Resolve<CloudService>();
                }
                return _CloudService;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows exactly one of the backup or restore containers, hides the result container, and
        /// fills the visible container's texts in the chosen language.
        /// </summary>
        public void Init(bool restore = true, Action<bool> restoreCallback = null)
        {
            _restore = restore;
            _restoreCallback = restoreCallback;

            // A saved language preference wins; without one, the system language picks the code,
            // and any system language other than the six listed, such as German, falls back to EN.
            // Every Portuguese system language maps to PTBR.
            if (!PlayerPrefs.HasKey("language"))
            {
                if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    _language = "zhTW";
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                {
                    _language = "zhCN";
                }
                else if (Application.systemLanguage == SystemLanguage.French)
                {
                    _language = "FR";
                }
                else if (Application.systemLanguage == SystemLanguage.Portuguese)
                {
                    _language = "PTBR";
                }
                else if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    _language = "JP";
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    _language = "KR";
                }
                else
                {
                    _language = "EN";
                }
            }
            else
            {
                // The stored string is used as it is, so it has to be one of the seven dictionary
                // keys.
                _language = PlayerPrefs.GetString("language");
            }

            // The two containers get opposite states and the result container is hidden, so only
            // the chosen mode is visible after Init.
            BackupContainer.SetActive(!_restore);
            RestoreContainer.SetActive(_restore);
            ResultContainer.SetActive(false);

            if (!_restore)
            {
                BackupText.text = CloudActionPanelText5[_language];
                BackupDescriptionText.text = CloudActionPanelText6[_language];
                UploadButtonText.text = CloudUploadText[_language];
    
                // With EN and a stored value X, the label becomes "Last upload: X". With no stored
                // value, the label is blanked so that text from an earlier Init does not stay.
                if (PlayerPrefs.HasKey("last_cloud_save_date"))
                {
                    LastUploadText.text = string.Format(CloudActionPanelText1[_language] + " {0}", PlayerPrefs.GetString("last_cloud_save_date"));
                }
                else
                {
                    LastUploadText.text = string.Empty;
                }
            }
            else
            {
                //restore
                RestoreText.text = CloudActionPanelText7[_language];
                RestoreDescriptionText.text = CloudActionPanelText8[_language];
                RestoreDescriptionText2.text = CloudActionPanelText9[_language];
                RejectButtonText.text = CloudRejectText[_language];
                RestoreButtonText.text = CloudRestoreText[_language];
            }
        }

        /// <summary>
        /// Starts the upload and builds the result view only inside the completion callback, whose
        /// bool argument picks the success or the failure texts; until that callback runs, the
        /// backup view stays on screen.
        /// </summary>
        public void OnUploadButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            CloudService.UploadDatabaseToCloud((result) => {

                // The backup view is swapped for the result view whatever the outcome.
                BackupContainer.SetActive(false);
                ResultContainer.SetActive(true);

                if (result)
                {
                    ResultIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_cloudsuccess");
                    ResultText.text = CloudActionPanelText2[_language];
                    // On success, the success line is repeated in the description and followed by
                    // a coloured last-upload line. That line reads last_cloud_save_date when the
                    // callback runs and uses a Unity rich text color tag.
                    ResultDescriptionText.text = CloudActionPanelText2[_language] + "\n" + string.Format("<color=#345902>" + CloudActionPanelText1[_language] + " {0}</color>", PlayerPrefs.GetString("last_cloud_save_date"));
                }
                else
                {
                    ResultIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_cloudfail");
                    ResultText.text = CloudActionPanelText3[_language];
                    // On failure, the title shows the short failure text and the description shows
                    // the longer text that points the player to the iCloud settings.
                    ResultDescriptionText.text = CloudActionPanelText4[_language];
                }
                ConfirmButtonText.text = CloudConfirmText[_language];

            });
        }

        /// <summary>
        /// Only reports the choice; whatever happens next, including closing the panel, is left to
        /// the callback given to Init.
        /// </summary>
        public void OnRejectButtonClick()
        {
            if (SoundManager != null)
            {
                SoundManager.PlayButtonGeneral();
            }
            _restoreCallback.Invoke(false);
        }

        public void OnRestoreButtonClick()
        {
            if (SoundManager != null)
            {
                SoundManager.PlayButtonGeneral();
            }
            _restoreCallback.Invoke(true);
        }

        #endregion
    }
}
