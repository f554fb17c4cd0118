/*
 * Tweens a UI element down to TargetScale times its Awake-time scale while pressed and back on
 * release or exit, using DOTween on unscaled time so it still runs when timeScale is zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float TargetScale = 0.95f;
    public float TweenPeriod = 0.15f;

    private Vector3 _restScale;
    private Button _button;

    public void Awake()
    {
        this._restScale = this.transform.localScale;
        this._button = this.GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (this._button != null && this._button.enabled)
        {
            // With defaults and a rest scale of 1, shrinks to 0.95 over 0.15 s.
            this.transform.DOScale(this.TargetScale * this._restScale, this.TweenPeriod).SetUpdate(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (this._button != null && this._button.enabled)
            this.transform.DOScale(this._restScale, this.TweenPeriod).SetUpdate(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // No enabled check here, so leaving the element restores the rest scale even if the button
        // was disabled during the press.
        this.transform.DOScale(this._restScale, this.TweenPeriod).SetUpdate(true);
    }
}
