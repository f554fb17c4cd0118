/*
 * Moves a rect from FromPosition to ToPosition with an overshooting ease and calls back after
 * DelayCallback, all on real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TranslateAnimation : UIAnimation
{
    public RectTransform Content;
    public Vector2 FromPosition;
    public Vector2 ToPosition = Vector2.zero;
    public float Duration = 0.2f;
    public float EaseOutValue = 2f;
    public float DelayCallback = 0.2f;
    
    private System.Action _callback;

    public override void Play(System.Action callback)
    {
        _callback = callback;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        Content.anchoredPosition = FromPosition;
        Content.DOAnchorPos(ToPosition, Duration).SetEase(Ease.OutBack, EaseOutValue).SetUpdate(true);
        // The callback wait is independent of Duration: if DelayCallback is shorter, the callback
        // fires while the rect is still moving.
        yield return new WaitForSecondsRealtime(DelayCallback);
        if (_callback != null)
        {
            _callback();
        }
    }
}
