/*
 * While the object is enabled, shakes a rect in an endless unscaled-time loop between its starting
 * anchored position and that position plus OffsetPosition. Disabling kills the loop, so the next
 * enable restarts it from the start position.
 */
using UnityEngine;
using DG.Tweening;

public class TweenPositionObject : MonoBehaviour
{
    public float ShakePeriod = 0.2f;
    private Sequence _sequence;
    public Vector2 OffsetPosition = new Vector2(2f, -2f);

    private RectTransform _rect;
    private Vector2 _originalPosition;

    public void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _originalPosition = _rect.anchoredPosition;
    }
    public void OnEnable()
    {
        if (_sequence == null)
        {
            _rect.anchoredPosition = _originalPosition;
            _sequence = DOTween.Sequence();
            // Each leg takes ShakePeriod, so a full cycle is 0.4 s by default; from (10, 5) with
            // offset (2, -2) it moves to (12, 3) and back.
            _sequence.Append(_rect.DOAnchorPos(new Vector2(_originalPosition.x + OffsetPosition.x, _originalPosition.y + OffsetPosition.y), ShakePeriod, false).SetEase(Ease.Linear))
                     .Append(_rect.DOAnchorPos(new Vector2(_originalPosition.x, _originalPosition.y), ShakePeriod, false).SetEase(Ease.Linear))
                     .SetLoops(-1).SetUpdate(true).Play();
        }
    }

    public void OnDisable()
    {
        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = null;
        }
    }
}
