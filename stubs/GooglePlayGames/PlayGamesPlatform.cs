// Stand-in for Google Play Games (GooglePlayGames): the platform object; signing out does nothing (sign-in is UnityEngine.Social's stand-in).
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void SignOut()
        {
        }
    }
}
