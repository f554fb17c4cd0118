using System;

namespace Melsatra
{
    /// <summary>
    /// The application's settings, loaded by the start; the game derives its own details from it
    /// (VELTEVEXApplicationDetails).
    /// </summary>
    [Serializable]
    public class ApplicationDetails
    {
        /// <summary>
        /// "major.minor.patch", e.g. "1.2.0".
        /// </summary>
        public string ApplicationVersion;

        public bool EnableCheat;

        public static ApplicationDetails CurrentDetails { get; set; }
    }
}
