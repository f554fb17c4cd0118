/*
 * Slides a bottom panel up from 250 units below its anchor to the anchor over 0.25 s of unscaled
 * time, then calls back once that same time has passed in real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TowerInfoAnimation : UIAnimation
{
    public RectTransform BottomPanel;
    private System.Action _callback;
    private float _duration = 0.25f;

    public override void Play(System.Action callback)
    {
        _callback = callback;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        BottomPanel.anchoredPosition = new Vector2(0f, -250f);
        BottomPanel.DOAnchorPos(Vector2.zero, _duration).SetEase(Ease.OutBack, 1f).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_duration);

        if (_callback != null)
        {
            _callback();
        }
    }
}
