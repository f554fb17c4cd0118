/*
 * Holds event name strings as constants, plus a helper that builds per-store names.
 */
namespace VELTEVEX.Services
{
    public class TapjoyEvent
    {
        /// <summary>
        /// The first eleven names end in an underscore and work as prefixes, while the last four
        /// are complete names.
        /// </summary>
        public const string TutorialStep = "TutorialStep_";
        public const string HighestWaveCompleted = "HighestWaveCompleted_";
        public const string LoseWave = "LoseWave_";
        public const string RetryWave = "RetryWave_";
        public const string OrbGachaCount = "OrbGachaCount_";
        public const string OrbGachaRareCount = "OrbGachaRareCount_";
        public const string GemGachaEpicCount = "GemGachaEpicCount_";
        public const string VideoBonusShow = "VideoBonusShow_";
        public const string VideoBonusPlay = "VideoBonusPlay_";
        public const string VideoRetryShow = "VideoRetryShow_";
        public const string VideoRetryPlay = "VideoRetryPlay_";
        public const string IapPackStart = "IapPack_Start";
        public const string IapPackAB = "IapPack_AB";
        public const string FacebookLoginSuccess = "FacebookLogin_Success";
        public const string FacebookLoginFail = "FacebookLogin_Fail";

        /// <summary>
        /// Builds a name in the same IapPack_ family as IapPackStart and IapPackAB; for example,
        /// storeId 12 gives IapPack_12.
        /// </summary>
        public static string GetIapBundleEventName(int storeId)
        {
            return string.Format("IapPack_{0}", storeId);
        }
    }
}
