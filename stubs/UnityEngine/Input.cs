// Stand-in for UnityEngine.Input and KeyCode: reads a key and mouse state that the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Escape = 27,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        E = 101,
        F = 102,
        H = 104,
        O = 111,
        Q = 113,
        UpArrow = 273,
        DownArrow = 274,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_wentDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_wentUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        // Host extra (not Unity): press or release a key; GetKeyDown/GetKeyUp see it during the next frame.
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && s_held.Add(key))
            {
                s_wentDown.Add(key);
            }
            else if (!held && s_held.Remove(key))
            {
                s_wentUp.Add(key);
            }
        }

        // Host extra (not Unity): press or release mouse button 0, 1 or 2.
        public static void SetMouseButton(int button, bool held)
        {
            SetKey(KeyCode.Mouse0 + button, held);
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            s_down.UnionWith(s_wentDown);
            s_up.UnionWith(s_wentUp);
            s_wentDown.Clear();
            s_wentUp.Clear();
        }

        internal static void ResetState()
        {
            s_held.Clear();
            s_wentDown.Clear();
            s_wentUp.Clear();
            s_down.Clear();
            s_up.Clear();
            mousePosition = new Vector3(0f, 0f, 0f);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return GetKeyDown(KeyCode.Alpha0 + (name[0] - '0'));
            }
            // An unknown key name gives false in this stub, unlike Unity, which throws an
            // ArgumentException.
            return Enum.TryParse(name, true, out key) && GetKeyDown(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }
    }
}
