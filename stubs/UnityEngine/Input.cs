// Stand-in for the Unity engine's Input, written for this project: keys and the mouse as the host
// sets them for a frame. Down and up are measured against the state at the end of the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        BackQuote,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        E,
        G,
        Q,
        R
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static bool lastMouseDown;

        /// <summary>
        /// In screen pixels from the bottom-left corner.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetMouseButton(bool down)
        {
            mouseDown = down;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keys.Contains(key) && lastKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown && !lastMouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !mouseDown && lastMouseDown;
        }

        internal static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            lastMouseDown = mouseDown;
        }
    }
}
