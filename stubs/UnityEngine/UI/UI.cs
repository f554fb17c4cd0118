// Stand-in for Unity's engine (UnityEngine.UI): UI components; they hold their state, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>
        /// Fades nothing here, whereas Unity's Graphic tweens its canvas renderer's alpha over the
        /// duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }

        public void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";

        /// <summary>
        /// Always 0 here, while Unity's Text computes the height its laid-out text needs.
        /// </summary>
        public float preferredHeight { get { return 0f; } }
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class ScrollRect : UIBehaviour
    {
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        public void StopMovement() { }
    }

    // Not abstract here, so that the scene can fill a LayoutGroup field with a blank one.
    public class LayoutGroup : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight;
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor;
    }

    public class Outline : Shadow
    {
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
