/*
 * Plays a short slide-and-fade effect for either the player side or the enemy side, then closes
 * the panel and runs the callback. Init hides both effect containers and picks one image pair with
 * mirrored start offsets. It then builds one DOTween sequence in two phases: slide in while fading
 * in, then slide on while fading out.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VELTEVEX.Views
{
    public class ElementEffectPanelView : BasePanelView
    {
        public Image ImageEffectBg;
        public Image ImagePlayer;
        public CanvasGroup PlayerEffectContainer;

        public Image ImageEnemyEffectBg;
        public Image ImageEnemy;
        public CanvasGroup EnemyEffectContainer;

        public void Init(PlayIndex index, Action cb)
        {
            Sequence s1 = DOTween.Sequence();
            Image effectBg = null;
            Image target = null;
            CanvasGroup container = null;

            PlayerEffectContainer.gameObject.SetActive(false);
            EnemyEffectContainer.gameObject.SetActive(false);

            // Player pieces start to the right (+20 background, +30 image) and Enemy pieces start
            // to the left (−20, −30), so the two sides move in opposite directions.
            int effectBgOffsetX = 0;
            int targetOffsetX = 0;
            if (index == PlayIndex.Player)
            {
                effectBg = ImageEffectBg;
                target = ImagePlayer;
                container = PlayerEffectContainer;
                effectBgOffsetX = 20;
                targetOffsetX = 30;
            }
            else if (index == PlayIndex.Enemy)
            {
                effectBg = ImageEnemyEffectBg;
                target = ImageEnemy;
                container = EnemyEffectContainer;
                effectBgOffsetX = -20;
                targetOffsetX = -30;
            }

            // The rest position is fixed at local x 0, so both images always end phase one at x 0
            // wherever they were placed before.
            float orgEffectBgPosX = 0;
            effectBg.rectTransform.localPosition = new Vector3(orgEffectBgPosX + effectBgOffsetX, effectBg.rectTransform.localPosition.y, effectBg.rectTransform.localPosition.z);
            float orgTargetPosX = 0;
            target.rectTransform.localPosition = new Vector3(orgTargetPosX + targetOffsetX, target.rectTransform.localPosition.y, target.rectTransform.localPosition.z);

            container.gameObject.SetActive(true);

            container.alpha = 0;
            // Phase one lasts 0.8s. All three tweens start at time 0, so the fade-in and both
            // slides run together.
            Sequence s2 = DOTween.Sequence();
            s2.Insert(0, container.DOFade(1, 0.8f));
            s2.Insert(0, effectBg.rectTransform.DOLocalMoveX(orgEffectBgPosX, 0.8f));
            s2.Insert(0, target.rectTransform.DOLocalMoveX(orgTargetPosX, 0.8f).SetEase(Ease.Linear));
            s1.Append(s2);

            Sequence s3 = DOTween.Sequence();
            // Phase two keeps the image moving the same way. For Player it travels from 30 to 0 in
            // phase one and from 0 to −30 here, at constant speed because both steps are Linear.
            // The fade starts at 0.3s and lasts 0.5s, so it ends with the move at 0.8s, for 1.6s
            // in total.
            s3.Insert(0, target.rectTransform.DOLocalMoveX(orgTargetPosX - targetOffsetX, 0.8f).SetEase(Ease.Linear));
            s3.Insert(0.3f, container.DOFade(0, 0.5f));
            s1.Append(s3);
            // Runs on unscaled time, so the effect still plays while Time.timeScale is 0.
            s1.SetUpdate(true);
            s1.Play();

            // The panel is closed before the caller's callback runs.
            s1.OnComplete(() =>
            {
                Close();
                if (cb != null)
                {
                    cb();
                }
            });
        }

        public enum PlayIndex
        {
            Player = 0,
            Enemy = 1,
        }
    }
}
