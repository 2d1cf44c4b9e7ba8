// Stand-in for the Unity engine's UnityEngine.SceneManagement: loading a scene by name asks the
// host's scene builder (EngineHost.SceneBuilder) for it at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = EngineHost.SceneName }; }
    }
}
