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
        ImageRewardBg.color = new Color(1, 1, 1, 0f);
        ImageBar.transform.localScale = new Vector3(1, 0, 1);
        ImageIcon.alpha = 0f;
        YourRewardText.color = new Color(YourRewardText.color.r, YourRewardText.color.g, YourRewardText.color.b, 0f);

        sequence.AppendInterval(Duration);
        Sequence sequence1 = DOTween.Sequence();
        sequence1.Insert(0f, TopBanner.DOFade(1f, 0.3f));
        sequence1.Insert(0f, TopBanner.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad));
        sequence.Append(sequence1);
        sequence.AppendInterval(0.5f);
        Sequence sequence2 = DOTween.Sequence();
        sequence2.Append(ImageRewardBg.DOFade(1f, 0.3f));
        sequence2.Append(ImageBar.transform.DOScaleY(1f, 0.3f));

        Sequence sequence3 = DOTween.Sequence();
        sequence3.Insert(0f, YourRewardText.DOFade(1f, 0.3f));
        sequence3.Insert(0f, YourRewardText.transform.DOLocalMoveY(28f, 0.3f).From(true).SetEase(Ease.OutQuad));
        sequence2.Append(sequence3);

        Sequence sequence4 = DOTween.Sequence();
        sequence4.Insert(0f, ImageIcon.DOFade(1f, 0.3f));
        sequence4.Insert(0f, ImageIcon.transform.DOLocalMoveX(-30f, 0.3f).From(true).SetEase(Ease.OutQuad));
        sequence2.Append(sequence4);

        sequence.Append(sequence2);
        sequence.AppendInterval(0.5f);

        Sequence sequence5 = DOTween.Sequence();
        sequence5.Insert(0f, BottomCanvasGroup.DOFade(1f, 0.3f));
        sequence5.Insert(0f, BottomCanvasGroup.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad));
        sequence.Append(sequence5);

        sequence.AppendInterval(0.5f);
        sequence.Play().SetUpdate(true).OnComplete(()=>
        {
            if (_callback!= null)
            {
                _callback();
            }
        });
    }
}
