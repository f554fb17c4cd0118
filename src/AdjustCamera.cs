/*
 * Fits an orthographic camera to a 640 by 1136 design space on Awake, in edit mode too, and scales
 * the event system's drag threshold with screen width.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode()]
public class AdjustCamera : MonoBehaviour
{
    private float _originalWidth = 640f;
    private float _originalHeight = 1136f;

    private void Awake()
    {
        this.DoAdjust();
    }

    public void DoAdjust()
    {
        Camera camera = this.GetComponent<Camera>();
        // Half-height 568 gives a view 1136 units tall, covering y from 0 down to -1136.
        camera.transform.position = new Vector3(0f, _originalHeight / -2f, -5f);
        camera.orthographicSize = _originalHeight / 2f;
        EventSystem eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        // On a 1280-pixel-wide screen: 20 * 1280 / 640 = 40 pixels.
        eventSystem.pixelDragThreshold = (int)(20 * Screen.width / _originalWidth);
    }
}
