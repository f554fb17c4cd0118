// Stand-in for Unity's engine (UnityEngine.SceneManagement): the one scene loads again.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene();
        }
    }
}
