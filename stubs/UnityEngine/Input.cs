// Stand-in for the Unity engine's Input: the pointer the host sets (position and button 0); no
// keyboard.
namespace UnityEngine
{
    public enum KeyCode { Escape, R, UpArrow }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool pressed;      // as set by the host
        internal static bool pressedLast;  // at the previous frame
        internal static bool down, up;     // this frame

        public static Vector3 mousePosition { get { return pointer; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetKeyDown(KeyCode key) { return false; }

        internal static void NewFrame()
        {
            down = pressed && !pressedLast;
            up = !pressed && pressedLast;
            pressedLast = pressed;
        }

        internal static void Reset()
        {
            pointer = Vector3.zero; pressed = pressedLast = down = up = false;
        }
    }
}
