// Stand-in for the Unity engine's Application, RuntimePlatform, NetworkReachability and Screen.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, WindowsEditor, Android
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
        /** The build's Version (Directory.Build.props), as major.minor. */
        public static string version { get { return typeof(Application).Assembly.GetName().Version.ToString(2); } }

        /// <summary>
        /// Only logs; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, unlike Unity's real screen.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
