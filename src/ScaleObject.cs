/*
 * While enabled, loops a pulse scaling the transform from 1 to _scaleSize and back on unscaled
 * time. Disabling kills the sequence and resets scale to one, so the next enable rebuilds it from
 * a clean start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScaleObject : MonoBehaviour
{
    private Sequence _sequence;
    private Transform _transform;
    private Vector2 _originalPosition;

    public float _scalePeriod = 0.2f;
    public float _scaleSize = 1.1f;

    public void Awake()
    {
        this._transform = this.transform;
    }

    public void OnEnable()
    {
        if (this._sequence == null)
        {
            // Starting from one makes the loop run 1, _scaleSize, 1.
            this._transform.localScale = Vector3.one;

            this._sequence = DOTween.Sequence();
            // With defaults: 1 to 1.1 over 0.2 s, back over 0.2 s, a 0.4 s cycle.
            this._sequence.Append(this._transform.DOScale(Vector3.one * this._scaleSize, this._scalePeriod).SetEase(Ease.Linear));
            this._sequence.Append(this._transform.DOScale(Vector3.one, this._scalePeriod).SetEase(Ease.Linear));
            this._sequence.SetLoops(-1);
            this._sequence.SetUpdate(true);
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

        this._transform.localScale = Vector3.one;
    }
}
