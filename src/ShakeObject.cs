/*
 * While enabled, repeatedly wobbles a RectTransform's z rotation: two swings each to -amplitude
 * and +amplitude with a return to zero after each, then a pause of _delay, looping forever on
 * unscaled time. Disabling kills the sequence and zeroes the rotation, and each fresh enable first
 * puts the anchored position back to the value saved in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShakeObject : MonoBehaviour
{
    private Sequence _sequence;
    private RectTransform _rect;
    private Vector2 _originalPosition;

    public float _shakePeriod = 0.2f;
    public float _shakeAmplitude = 10f;
    public float _randomRange = 0.2f;
    public float _delay = 1.5f;

    public void Awake()
    {
        this._rect = this.GetComponent<RectTransform>();
        this._originalPosition = this._rect.anchoredPosition;
    }

    public void OnEnable()
    {
        if (this._sequence == null)
        {
            this._rect.anchoredPosition = this._originalPosition;

            // Eight steps of a quarter period give two full shakes; with defaults each step is
            // 0.05 s, so 0.4 s of shaking, then 1.5 s of rest, 1.9 s per loop.
            var period = this._shakePeriod / 4;
            this._sequence = DOTween.Sequence();
            // OutCirc slows toward the tilt and InCirc speeds up toward upright, so motion is
            // slowest at the extremes and fastest at zero.
            this._sequence.Append(this._rect.DORotate(new Vector3(0, 0, -this._shakeAmplitude), period).SetEase(Ease.OutCirc));
            this._sequence.Append(this._rect.DORotate(new Vector3(0, 0, 0), period).SetEase(Ease.InCirc));
            this._sequence.Append(this._rect.DORotate(new Vector3(0, 0, this._shakeAmplitude), period).SetEase(Ease.OutCirc));
            this._sequence.Append(
               this._rect.DORotate(new Vector3(0, 0, 0), period).SetEase(Ease.InCirc)
            );
            this._sequence.Append(this._rect.DORotate(new Vector3(0, 0, -this._shakeAmplitude), period).SetEase(Ease.OutCirc));
            this._sequence.Append(this._rect.DORotate(new Vector3(0, 0, 0), period).SetEase(Ease.InCirc));
            this._sequence.Append(this._rect.DORotate(new Vector3(0, 0, this._shakeAmplitude), period).SetEase(Ease.OutCirc));
            this._sequence.Append(
                this._rect.DORotate(new Vector3(0, 0, 0), period).SetEase(Ease.InCirc)
             );
            this._sequence.AppendInterval(this._delay);
            this._sequence.SetUpdate(true);
            this._sequence.SetLoops(-1);
            this._sequence.Play();
        }
    }

    public void OnDisable()
    {
        if (this._sequence != null)
        {
            this._sequence.Kill();
            this._sequence = null;
        }

        // Leaves the object upright even when disabled mid-swing.
        this._rect.localEulerAngles = Vector3.zero;
    }
}
