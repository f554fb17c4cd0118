/*
 * Reveals a lose panel in real time after a Duration delay. The top banner, an optional new-record
 * text and the bottom group each fade in while sliding up 20 units, spaced 0.8 s apart, and then
 * the callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LoseWavePanelAnimation : UIAnimation
{
    public CanvasGroup TopBanner;
    public CanvasGroup NewRecordText;
    public CanvasGroup BottomCanvasGroup;
    public float Duration = 1.8f;

    private System.Action _callback;

    public override void Play(System.Action callback)
    {

        _callback = callback;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        
        TopBanner.alpha = 0f;
        if (NewRecordText != null)
        {
            NewRecordText.alpha = 0f;
        }
        BottomCanvasGroup.alpha = 0f;

        yield return new WaitForSecondsRealtime(Duration);

        TopBanner.DOFade(1f, 0.3f).SetUpdate(true);
        TopBanner.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.8f);
        // The record text is hidden whenever it is assigned but revealed only when its object is
        // active; otherwise its 0.8 s slot is skipped, so with defaults the callback comes at 3.4
        // s instead of 4.2 s.
        if (NewRecordText != null && NewRecordText.gameObject.activeSelf)
        {
            NewRecordText.DOFade(1f, 0.3f).SetUpdate(true);
            NewRecordText.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.8f);
        }
        BottomCanvasGroup.DOFade(1f, 0.3f).SetUpdate(true);
        BottomCanvasGroup.transform.DOLocalMoveY(-20f, 0.3f).From(true).SetEase(Ease.OutQuad).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.8f);
        if (_callback != null)
        {
            _callback();
        }
    }
}
