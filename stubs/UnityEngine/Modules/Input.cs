// Stand-in for Unity's UnityEngine.Input (engine not available here): nothing is pressed unless the host sets the mouse state.
using System;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly bool[] s_buttons = new bool[3];

        // Stand-in only: the host moves the pointer through this setter (pixels from the bottom left).
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => button >= 0 && button < s_buttons.Length && s_buttons[button];

        // Stand-in only: the host holds (true) or releases (false) a mouse button, 0 being the left one.
        public static void SetMouseButton(int button, bool held) => s_buttons[button] = held;

        // Back to nothing pressed (on EngineHost.Reset).
        internal static void Clear() { Array.Clear(s_buttons); mousePosition = Vector3.zero; }
    }
}
