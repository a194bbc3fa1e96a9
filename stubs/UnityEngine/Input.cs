// Part of the stand-in for the Unity engine: mouse and keyboard input. Nothing is read from a device: the Player or a
// test sets the state (SetMousePosition, SetMouseButton, PressKey, ReleaseKey, SetKey) and the engine loop calls
// BeginFrame at the start of every frame, so GetKeyDown/GetMouseButtonDown (and ...Up) are true only in the first frame
// that sees the change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private const int MOUSE_BUTTONS = 3;

        private static readonly object s_lock = new object();
        private static Vector3 s_vecMousePosition = Vector3.zero;
        private static bool[] s_arrMouseHeld = new bool[MOUSE_BUTTONS];
        private static bool[] s_arrMousePendingDown = new bool[MOUSE_BUTTONS];
        private static bool[] s_arrMousePendingUp = new bool[MOUSE_BUTTONS];
        private static bool[] s_arrMouseDown = new bool[MOUSE_BUTTONS];
        private static bool[] s_arrMouseUp = new bool[MOUSE_BUTTONS];
        private static HashSet<KeyCode> s_setKeysHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_setKeysPendingDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_setKeysPendingUp = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_setKeysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_setKeysUp = new HashSet<KeyCode>();

        // ---- what the scripts read ----

        public static Vector3 mousePosition
        {
            get { lock (s_lock) { return s_vecMousePosition; } }
        }

        public static bool GetMouseButtonDown(int button)
        {
            lock (s_lock) { return ValidButton(button) && s_arrMouseDown[button]; }
        }

        public static bool GetMouseButtonUp(int button)
        {
            lock (s_lock) { return ValidButton(button) && s_arrMouseUp[button]; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            lock (s_lock) { return IsMouseKey(key) ? GetMouseButtonDown(key - KeyCode.Mouse0) : s_setKeysDown.Contains(key); }
        }

        public static bool GetKeyUp(KeyCode key)
        {
            lock (s_lock) { return IsMouseKey(key) ? GetMouseButtonUp(key - KeyCode.Mouse0) : s_setKeysUp.Contains(key); }
        }

        // ---- what the Player and tests set ----

        public static void SetMousePosition(Vector3 position)
        {
            lock (s_lock) { s_vecMousePosition = position; }
        }

        public static void SetMousePosition(float x, float y)
        {
            SetMousePosition(new Vector3(x, y, 0f));
        }

        // Presses (true) or releases (false) a mouse button: 0 left, 1 right, 2 middle.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (!ValidButton(button))
            {
                throw new ArgumentException("Invalid mouse button index " + button);
            }
            lock (s_lock)
            {
                if (s_arrMouseHeld[button] == pressed)
                {
                    return;
                }
                s_arrMouseHeld[button] = pressed;
                if (pressed)
                {
                    s_arrMousePendingDown[button] = true;
                }
                else
                {
                    s_arrMousePendingUp[button] = true;
                }
            }
        }

        public static void PressKey(KeyCode key)
        {
            SetKey(key, true);
        }

        public static void ReleaseKey(KeyCode key)
        {
            SetKey(key, false);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (IsMouseKey(key))
            {
                SetMouseButton(key - KeyCode.Mouse0, pressed);
                return;
            }
            lock (s_lock)
            {
                if (pressed ? !s_setKeysHeld.Add(key) : !s_setKeysHeld.Remove(key))
                {
                    return;
                }
                (pressed ? s_setKeysPendingDown : s_setKeysPendingUp).Add(key);
            }
        }

        // Releases everything and forgets all state (for tests).
        public static void Reset()
        {
            lock (s_lock)
            {
                s_vecMousePosition = Vector3.zero;
                for (int i = 0; i < MOUSE_BUTTONS; ++i)
                {
                    s_arrMouseHeld[i] = s_arrMousePendingDown[i] = s_arrMousePendingUp[i] = s_arrMouseDown[i] = s_arrMouseUp[i] = false;
                }
                s_setKeysHeld.Clear();
                s_setKeysPendingDown.Clear();
                s_setKeysPendingUp.Clear();
                s_setKeysDown.Clear();
                s_setKeysUp.Clear();
            }
        }

        // Called by the engine loop before any script of a frame runs: changes made since the previous frame become
        // this frame's Down/Up events; those of the previous frame end.
        public static void BeginFrame()
        {
            lock (s_lock)
            {
                for (int i = 0; i < MOUSE_BUTTONS; ++i)
                {
                    s_arrMouseDown[i] = s_arrMousePendingDown[i];
                    s_arrMouseUp[i] = s_arrMousePendingUp[i];
                    s_arrMousePendingDown[i] = false;
                    s_arrMousePendingUp[i] = false;
                }
                HashSet<KeyCode> setSwap = s_setKeysDown;
                s_setKeysDown = s_setKeysPendingDown;
                s_setKeysPendingDown = setSwap;
                s_setKeysPendingDown.Clear();
                setSwap = s_setKeysUp;
                s_setKeysUp = s_setKeysPendingUp;
                s_setKeysPendingUp = setSwap;
                s_setKeysPendingUp.Clear();
            }
        }

        private static bool ValidButton(int button)
        {
            return button >= 0 && button < MOUSE_BUTTONS;
        }

        private static bool IsMouseKey(KeyCode key)
        {
            return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2;
        }
    }
}
