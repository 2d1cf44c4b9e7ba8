// Stand-in for the Unity engine's Input: the pointer the host sets (position and button 0) and
// the key it presses for one frame.
namespace UnityEngine
{
    public enum KeyCode { Escape, R, UpArrow, Mouse1 }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool pressed;      // as set by the host
        internal static bool pressedLast;  // at the previous frame
        internal static bool down, up;     // this frame
        internal static KeyCode? key;      // pressed by the host for the next frame
        static KeyCode? keyDown;           // this frame

        public static Vector3 mousePosition { get { return pointer; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 ? down : button == 1 && keyDown == KeyCode.Mouse1; }

        public static bool GetKeyDown(KeyCode k) { return keyDown == k; }

        internal static void NewFrame()
        {
            down = pressed && !pressedLast;
            up = !pressed && pressedLast;
            pressedLast = pressed;
            keyDown = key;
            key = null;
        }

        internal static void Reset()
        {
            pointer = Vector3.zero; pressed = pressedLast = down = up = false; key = keyDown = null;
        }
    }
}
