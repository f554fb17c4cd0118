// Stand-in for Unity's engine (UnityEngine): cameras, screen, input and gizmos. Cameras are
// orthographic and look along +z; their rotation is not taken into account.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                GameObject o = Engine.FindObject(g => g.tag == "MainCamera" && g.GetComponent<Camera>() != null && g.GetComponent<Camera>().enabled);
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - c.y) / (2f * orthographicSize) + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (position.y - 0.5f) * 2f * orthographicSize, c.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }

    // A portrait phone screen of the game's reference size.
    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    // No device: no key or button is ever pressed.
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKeyUp(KeyCode key) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct LayerMask
    {
        private static readonly System.Collections.Generic.List<string> _Layers = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Unity's built-in layers; any other name gets the next free layer on first use.
        public static int NameToLayer(string layerName)
        {
            if (!_Layers.Contains(layerName))
            {
                _Layers.Add(layerName);
            }
            return _Layers.IndexOf(layerName);
        }
    }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
