// Stand-in for Unity's engine (UnityEngine): frame time, advanced by Engine.Tick.
namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaledTime;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)_time; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
