// Stand-in for UnityEngine.SceneManagement: scenes are builders registered through EngineHost.RegisterScene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string name_;
        private readonly int buildIndex_;

        internal Scene(string name, int buildIndex)
        {
            name_ = name;
            buildIndex_ = buildIndex;
        }

        public string name => name_ ?? "";
        public int buildIndex => name_ == null ? -1 : buildIndex_;
        public bool isLoaded => name_ != null;
        public bool IsValid() => name_ != null;

        // The scene's root objects (DontDestroyOnLoad ones are left out).
        public GameObject[] GetRootGameObjects() =>
            Runtime.gameObjects.Where(g => !g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad).ToArray();
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame: non-DontDestroyOnLoad roots are destroyed, then the builder runs.
        public static void LoadScene(string sceneName) => Runtime.RequestScene(sceneName);

        public static void LoadScene(int sceneBuildIndex)
        {
            string name = Runtime.SceneNameAt(sceneBuildIndex);
            if (name == null)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            Runtime.RequestScene(name);
        }

        public static Scene GetActiveScene() => Runtime.activeScene;
    }
}
