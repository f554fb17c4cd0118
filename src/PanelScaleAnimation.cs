/*
 * Springs a content object from 95% to 98% size with an overshooting ease, then settles it at full
 * size, all on real time, and calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PanelScaleAnimation : UIAnimation
{
    public GameObject Content;
    private System.Action _callback;

    private float _duration = 0.2f;

    public override void Play(System.Action callback)
    {
        _callback = callback;
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {   
        yield return new WaitForSecondsRealtime(0.01f);
        Content.transform.localScale = Vector3.one * 0.95f;
        Content.transform.DOScale(Vector3.one * 0.98f, _duration).SetEase(Ease.OutBack, 5f).SetUpdate(true);

        yield return new WaitForSecondsRealtime(_duration);
        Content.transform.DOScale(Vector3.one, _duration / 2f).SetEase(Ease.OutQuad).SetUpdate(true);
        yield return new WaitForSecondsRealtime(_duration / 2f);
        // Reached after 0.01 + 0.2 + 0.1 = 0.31 s, since the second step uses half of _duration.
        if (_callback != null)
        {
            _callback();
        }
    }
}
