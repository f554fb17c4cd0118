/*
 * Builds one DOTween sequence that reveals a finish panel piece by piece after a delay. Every
 * element is hidden first. Then the top banner, the reward block and the bottom group fade in and
 * slide into place in that order, and the callback runs when the whole sequence completes on
 * unscaled time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FinishMapPanelAnimation : UIAnimation
{
    public CanvasGroup TopBanner;
    public CanvasGroup BottomCanvasGroup;

    public Image ImageRewardBg;
    public Image ImageBar;
    public CanvasGroup ImageIcon;
    public Text YourRewardText;

    public float Duration = 1.8f;

    private Action _callback;

    public override void Play(Action callback)
    {
        _callback = callback;
        Sequence sequence = DOTween.Sequence();
        TopBanner.alpha = 0f;
        BottomCanvasGroup.alpha = 0f;
        // This resets the background's color to white as well as clearing its alpha.
        ImageRewardBg.color = new Color(1, 1, 1, 0f);
        ImageBar.transform.localScale = new Vector3(1, 0, 1);
        ImageIcon.alpha = 0f;
        YourRewardText.color = new Color(YourRewardText.color.r, YourRewardText.color.g, YourRewardText.color.b, 0f);

        sequence.AppendInterval(Duration);
        Sequence topBannerSequence = DOTween.Sequence();
        topBannerSequence.Insert(0f, TopBanner.DOFade(1f, 0.3f));
        // From(true) treats -20 as an offset, so the banner starts 20 units below its place and
        // moves up to it while fading in.
        topBannerSequence.Insert(0f, TopBanner.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad));
        sequence.Append(topBannerSequence);
        sequence.AppendInterval(0.5f);
        Sequence rewardSequence = DOTween.Sequence();
        rewardSequence.Append(ImageRewardBg.DOFade(1f, 0.3f));
        rewardSequence.Append(ImageBar.transform.DOScaleY(1f, 0.3f));

        Sequence rewardTextSequence = DOTween.Sequence();
        rewardTextSequence.Insert(0f, YourRewardText.DOFade(1f, 0.3f));
        rewardTextSequence.Insert(0f, YourRewardText.transform.DOLocalMoveY(28f, 0.3f).From(true).SetEase(Ease.OutQuad));
        // Appended steps run one after another: background fade, bar growth, text, then icon, each
        // 0.3 s, 1.2 s in all.
        rewardSequence.Append(rewardTextSequence);

        Sequence rewardIconSequence = DOTween.Sequence();
        rewardIconSequence.Insert(0f, ImageIcon.DOFade(1f, 0.3f));
        rewardIconSequence.Insert(0f, ImageIcon.transform.DOLocalMoveX(-30f, 0.3f).From(true).SetEase(Ease.OutQuad));
        rewardSequence.Append(rewardIconSequence);

        sequence.Append(rewardSequence);
        sequence.AppendInterval(0.5f);

        Sequence bottomSequence = DOTween.Sequence();
        bottomSequence.Insert(0f, BottomCanvasGroup.DOFade(1f, 0.3f));
        bottomSequence.Insert(0f, BottomCanvasGroup.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad));
        sequence.Append(bottomSequence);

        sequence.AppendInterval(0.5f);
        // With the default Duration of 1.8 the callback fires after 1.8 + 0.3 + 0.5 + 1.2 + 0.5 +
        // 0.3 + 0.5 = 5.1 s.
        sequence.Play().SetUpdate(true).OnComplete(()=>
        {
            if (_callback!= null)
            {
                _callback();
            }
        });
    }
}
