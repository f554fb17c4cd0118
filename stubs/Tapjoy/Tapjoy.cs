// Stand-in for the Tapjoy SDK (TapjoyUnity): no connection is made and tracked events go nowhere.
namespace TapjoyUnity
{
    public sealed class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();

        public delegate void OnConnectFailureHandler();

#pragma warning disable CS0067 // never raised: the stand-in does not connect
        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnConnectFailureHandler OnConnectFailure;
#pragma warning restore CS0067

        public static void TrackEvent(string name, long value)
        {
        }

        public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
        {
        }
    }
}
