// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity 5): the scene is built at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            // Any name is stored; Unity logs an error for scenes not in the build.
            Engine.pendingScene = sceneName;
        }
    }
}
