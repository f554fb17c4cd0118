// Stand-in for Unity's engine (UnityEngine): renderers, particles and canvases; they hold their state, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() { }

        public void Stop() { }

        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
