// Stand-in for the Unity engine (UnityEngine): mouse and keyboard as the host sets them (EngineHost); edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), pressed = new HashSet<int>(), released = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 lastMouse;

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";

        public static bool GetMouseButton(int button) { return held.Contains(button) || pressed.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return pressed.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return released.Contains(button); }

        /// <summary>
        /// The key set is emptied every frame, so a keyboard key counts as held only in the frame
        /// it was pressed, unlike Unity, where GetKey stays true while the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key) || GetMouseButton(MouseButton(key)); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) || GetMouseButtonDown(MouseButton(key)); }

        public static bool anyKeyDown { get { return keys.Count > 0 || pressed.Count > 0; } }

        // "Mouse X": how far the mouse moved along x this frame.
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return mousePosition.x - lastMouse.x;
            return 0f;
        }

        static int MouseButton(KeyCode key)
        {
            return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? key - KeyCode.Mouse0 : -1;
        }

        internal static void Press(int button)
        {
            pressed.Add(button);
            held.Add(button);
        }

        internal static void Release(int button)
        {
            released.Add(button);
            held.Remove(button);
        }

        internal static void PressKey(KeyCode key)
        {
            keys.Add(key);
            // As the engine does, Backspace and Return also reach inputString.
            if (key == KeyCode.Backspace) inputString += "\b";
            if (key == KeyCode.Return) inputString += "\n";
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
            keys.Clear();
            inputString = "";
            lastMouse = mousePosition;
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            mousePosition = Vector3.zero;
            lastMouse = Vector3.zero;
        }
    }
}
