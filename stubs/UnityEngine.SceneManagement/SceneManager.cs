// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by the host's registered
// builders (see UnityEngine/Engine.cs); LoadScene takes effect at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveSceneName, buildIndex = Engine.ActiveSceneIndex };
        }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        internal static void RaiseSceneLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
    }
}
