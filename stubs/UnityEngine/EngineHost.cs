// Stand-in for the Unity engine's player loop, seen from the host: the console host and the tests
// build scenes, run frames, move the pointer and read the log through this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class EngineHost
    {
        /** Set by the host: creates the objects of the named scene. */
        public static Action<string> SceneBuilder;

        public static RuntimePlatform Platform = RuntimePlatform.WindowsEditor;

        /** Application.internetReachability: this machine's network state unless a test sets it. */
        public static NetworkReachability Reachability = MachineReachability();

        /** Every Debug.Log / LogWarning line. */
        public static List<string> Log = new List<string>();

        /** The active scene's name. */
        public static string SceneName = "";

        static string dataPath;

        /** Application.persistentDataPath: env GAME_DATA, else <home>/.tablesoccer-data; created when missing. */
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA");
                    dataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tablesoccer-data");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        /** Builds the named scene now (as SceneManager.LoadScene does at the end of a frame). */
        public static void LoadFirstScene(string name) { Engine.LoadSceneNow(name); }

        /** One frame of 1/50 s of game time. */
        public static void Frame() { Engine.Frame(); }

        /** Frames for that many seconds of game time. */
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / 0.02);
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /** For tests: destroys every object (kept ones too), clears the Resources cache, invokes and
         * coroutines, time back to 0 (timeScale 1), pointer up, PlayerPrefs reloaded from DataPath,
         * no scene, log cleared, platform and reachability back to their defaults. */
        public static void Reset()
        {
            Engine.Reset();
            Resources.ClearCache();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            SceneName = "";
            Log.Clear();
            Platform = RuntimePlatform.WindowsEditor;
            Reachability = MachineReachability();
        }

        /** Input.mousePosition (screen pixels) and mouse button 0. */
        public static void SetPointer(Vector3 screenPosition, bool pressed)
        {
            Input.pointer = screenPosition;
            Input.pressed = pressed;
        }

        /** Presses KEY (Mouse1: the right button) for the next frame. */
        public static void PressKey(KeyCode key) { Input.key = key; }

        /** Every live object, active or not. */
        public static IEnumerable<GameObject> AllObjects() { return Engine.LiveObjects(); }

        internal static void AddLog(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        static NetworkReachability MachineReachability()
        {
            return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }
    }
}
