// Stand-in for Unity's scene manager (not Unity's code): a load asked for in a frame happens at
// its end, from the scenes that the host registered in build order.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}
