/*
 * Runs a coroutine-driven opening for a dialog panel on real time, so it still plays when the time
 * scale is zero. It hides the bubble and the dialog animator, then springs the panel from 95% to
 * full size. It then initializes and shows the animator, and finally grows the bubble before
 * calling back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DialogPanelAnimation : UIAnimation
{
    public RectTransform Panel;
    public RectTransform DialogBubble;
    public DialogAnimator DialogAnimator;

    private System.Action _callback;

    public override void Play(System.Action callback)
    {
        _callback = callback;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {   
        DialogBubble.transform.localScale = Vector3.zero;
        DialogAnimator.gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(0.01f);
        Panel.transform.localScale = Vector3.one * 0.95f;
        Panel.transform.DOScale(Vector3.one * 0.98f, 0.2f).SetEase(Ease.OutBack, 5f).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.2f);
        Panel.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutQuad).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.2f);
        DialogAnimator.Init();
        DialogAnimator.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(0.5f);
        DialogBubble.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuad).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.2f);
        // Reached about 1.11 s of real time after Play: 0.01 + 0.2 + 0.2 + 0.5 + 0.2.
        if (_callback != null)
        {
            _callback();
        }
    }
}
