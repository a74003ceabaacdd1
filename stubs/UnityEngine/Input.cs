// Stand-in for Unity 4's UnityEngine: Input, fed by the host through Engine.SetKey/SetButton/SetAxis/Click...
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly HashSet<string> buttonsUp = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector2 mouseGuiPosition;    // GUI coordinates: y down from the top

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        // A name the host never set reads false / 0.
        public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }

        /// <summary>
        /// Unlike Unity, which throws an ArgumentException for a button or axis not set up in the
        /// Input Manager, an unknown name reads 0 here. The value is the one the host last set,
        /// with no sensitivity or gravity smoothing applied.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        // Unity's screen coordinates: y up from the bottom.
        public static Vector3 mousePosition
        {
            get { return new Vector3(mouseGuiPosition.x, Screen.height - mouseGuiPosition.y, 0f); }
        }

        internal static void SetKey(KeyCode key, bool down) { Press(keysHeld, keysDown, keysUp, key, down); }
        internal static void SetButton(string name, bool down) { Press(buttonsHeld, buttonsDown, buttonsUp, name, down); }
        internal static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void SetMousePosition(Vector2 guiPosition) { mouseGuiPosition = guiPosition; }

        static void Press<T>(HashSet<T> held, HashSet<T> down, HashSet<T> up, T item, bool pressed)
        {
            if (pressed)
            {
                if (held.Add(item))
                    down.Add(item);
            }
            else if (held.Remove(item))
            {
                up.Add(item);
            }
        }

        // End of frame: Down and Up last one frame.
        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            keysHeld.Clear();
            buttonsHeld.Clear();
            axes.Clear();
            mouseGuiPosition = new Vector2(0f, 0f);
        }
    }
}
