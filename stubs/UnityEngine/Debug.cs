// Stand-in for the Unity engine's Debug: log lines go to EngineHost.Log (and the console); the
// drawing helpers draw nothing.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.AddLog(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log(message); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
