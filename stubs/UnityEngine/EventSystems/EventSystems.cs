// Stand-in for Unity's engine (UnityEngine.EventSystems): the UI event system; no pointer device, no UI hits.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    public class EventSystem : UIBehaviour
    {
        // The last one enabled.
        public static EventSystem current { get; private set; }

        public int pixelDragThreshold { get; set; } = 10;

        private void OnEnable() { current = this; }

        /// <summary>
        /// Adds nothing. Unity's version clears raycastResults first, but this one leaves any
        /// entries already in the list.
        /// </summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
