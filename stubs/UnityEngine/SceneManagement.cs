// Stand-in for UnityEngine.SceneManagement: scenes are builders registered through EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string name_;

        internal Scene(string name)
        {
            name_ = name;
        }

        public string name => name_ ?? "";
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame: non-DontDestroyOnLoad roots are destroyed, then the builder runs.
        public static void LoadScene(string sceneName) => Runtime.RequestScene(sceneName);

        public static Scene GetActiveScene() => Runtime.activeScene;
    }
}
