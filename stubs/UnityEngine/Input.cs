// Stand-in for UnityEngine.Input (engine; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input as the player types it: mouse position and buttons, wheel and keys. Presses and
    /// releases last one frame; there are no touches.
    /// </summary>
    public static class Input
    {
        private static readonly bool[] held = new bool[3];
        private static readonly bool[] pressed = new bool[3];
        private static readonly bool[] released = new bool[3];
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static Vector2 mouseScrollDelta { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return released[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        // ---- Set by the player ----

        internal static void SetMouseButton(int button, bool down)
        {
            if (held[button] != down)
            {
                held[button] = down;
                (down ? pressed : released)[button] = true;
            }
        }

        internal static void PressKey(KeyCode key)
        {
            keysHeld.Add(key);
            keysDown.Add(key);
        }

        // End of frame: one-frame input is cleared, keys pressed this frame are released the next.
        internal static void EndFrame()
        {
            Array.Clear(pressed, 0, 3);
            Array.Clear(released, 0, 3);
            foreach (KeyCode key in keysDown)
            {
                keysHeld.Remove(key);
            }
            keysDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            Array.Clear(held, 0, 3);
            Array.Clear(pressed, 0, 3);
            Array.Clear(released, 0, 3);
            keysHeld.Clear();
            keysDown.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }
}
