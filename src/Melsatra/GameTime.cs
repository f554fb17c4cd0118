using System;

namespace Melsatra
{
    /// <summary>
    /// The game's clock, in seconds: it runs while the game runs (on the engine's Time.time, times
    /// TimeScale) and catches up the time spent away, so it counts from the first launch on.
    /// </summary>
    public static class GameTime
    {
        /// <summary>
        /// The engine's Time.time at which the clock read _GameTime.
        /// </summary>
        public static float Time { get; set; }

        public static float TimeScale { get; set; } = 1f;

        private static float _GameTime;

        public static float CurrentGameTime
        {
            get
            {
                return _GameTime + (UnityEngine.Time.time - Time) * TimeScale;
            }
        }

        /// <summary>
        /// Sets the clock to gameTime, read when signing out at signOutTime, plus the time away
        /// until now (none when the device clock went back).
        /// </summary>
        public static void Calculate(float gameTime, DateTime signOutTime, DateTime now)
        {
            _GameTime = gameTime + (float)Math.Max(0, (now - signOutTime).TotalSeconds);
            Time = UnityEngine.Time.time;
        }
    }
}
