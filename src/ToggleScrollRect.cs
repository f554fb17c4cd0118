/*
 * A ScrollRect whose Awake shows any assigned scrollbars; the drag overrides only pass through to
 * the base.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleScrollRect : ScrollRect
{
    protected override void Awake()
    {
        this.ToggleScrollbar(true);
    }

    /// <summary>
    /// Either scrollbar may be unassigned; only the ones present change.
    /// </summary>
    private void ToggleScrollbar(bool active)
    {
        if (this.horizontalScrollbar != null)
        {
            this.horizontalScrollbar.gameObject.SetActive(active);
        }

        if (this.verticalScrollbar != null)
        {
            this.verticalScrollbar.gameObject.SetActive(active);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
    }
}
