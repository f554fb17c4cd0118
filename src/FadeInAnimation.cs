/*
 * Fades a canvas group from FromAlpha to full opacity over Duration and, when a banner is set,
 * widens it in two real-time steps before calling back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FadeInAnimation : UIAnimation
{
    public CanvasGroup Content;
    public GameObject Banner;
    public float FromAlpha = 0.5f;
    public float Duration = 0.2f;
    private System.Action _callback;

    public override void Play(System.Action callback)
    {
        _callback = callback;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        Content.alpha = FromAlpha;
        Content.DOFade(1f, Duration).SetEase(Ease.OutQuad, 1f).SetUpdate(true);
        if (Banner != null)
        {
            Banner.transform.localScale = Vector3.one * 0.9f;
            Banner.transform.DOScaleX(0.97f, 0.2f).SetEase(Ease.OutBack, 5f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.2f);
            Banner.transform.DOScaleX(1f, 0.1f).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.1f);
        }
        // This wait starts only after the banner steps, so with defaults the callback comes at 0.2
        // s without a banner and at 0.2 + 0.1 + 0.2 = 0.5 s with one.
        yield return new WaitForSecondsRealtime(Duration);
        if (_callback != null)
        {
            _callback();
        }
    }
}
