// Stand-in for the Unity engine, not Unity's code: the input devices, fed by the host through
// EngineHost.PressKey, SetAxis and SetTouch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static List<Touch> current = new List<Touch>();

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0.0f;
        }

        public static Touch[] touches
        {
            get { return current.ToArray(); }
        }

        public static int touchCount
        {
            get { return current.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        /// <summary>
        /// The host reports no joystick by name; it moves the stick's axes alone.
        /// </summary>
        public static string[] GetJoystickNames()
        {
            return new string[0];
        }
    }
}
