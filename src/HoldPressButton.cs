using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Hold-to-repeat for a Button: after the button has been held for HoldDelay seconds, its click
/// fires again every RepeatInterval seconds until the press ends. Runs on unscaled time, as the
/// panels that use it pause the game.
/// </summary>
public class HoldPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float HoldDelay = 0.5f;
    public float RepeatInterval = 0.1f;

    private Button _button;
    private bool _holding;
    private float _nextRepeat;

    public void Awake()
    {
        this._button = this.GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (this._button != null && this._button.enabled)
        {
            this._holding = true;
            this._nextRepeat = this.HoldDelay;
        }
    }

    /// <summary>
    /// The views also call this with null to end a hold whose click failed.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        this.Stop();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.Stop();
    }

    public void Stop()
    {
        this._holding = false;
    }

    public void Update()
    {
        if (!this._holding)
        {
            return;
        }

        // A button disabled while held (e.g. nothing left to upgrade) ends the hold.
        if (this._button == null || !this._button.enabled)
        {
            this.Stop();
            return;
        }

        this._nextRepeat -= Time.unscaledDeltaTime;
        if (this._nextRepeat <= 0f)
        {
            this._nextRepeat = this.RepeatInterval;
            this._button.onClick.Invoke();
        }
    }
}
