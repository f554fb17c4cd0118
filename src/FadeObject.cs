/*
 * While enabled, pulses an Image's alpha between 1 and TargetAlpha in an endless linear yoyo on
 * unscaled time; disabling kills the tween, so the next enable starts again from full opacity.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeObject : MonoBehaviour
{
    private Tweener _tweener;

    public float FadePeriod = 0.5f;
    public float TargetAlpha = 0.2f;

    private Image _image;

    public void Awake()
    {
        this._image = this.GetComponent<Image>();
    }

    public void OnEnable()
    {
        if (this._tweener == null)
        {
            this._image.color = new Color(this._image.color.r, this._image.color.g, this._image.color.b, 1.0f);
            this._tweener =
                this._image.DOFade(this.TargetAlpha, this.FadePeriod).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        }
    }

    public void OnDisable()
    {
        if (this._tweener != null)
        {
            this._tweener.Kill();
            this._tweener = null;
        }
    }

    /// <summary>
    /// Has no effect while disabled, because the tween is null then.
    /// </summary>
    public void Restart()
    {
        if (this._tweener != null)
        {
            this._tweener.Restart();
        }
    }
}
