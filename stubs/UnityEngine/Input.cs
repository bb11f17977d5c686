// Stand-in for UnityEngine's Input: nothing pressed unless a test sets keys, mouse buttons or touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<int, bool> down = new Dictionary<int, bool>();
        static readonly Dictionary<int, int> changedFrame = new Dictionary<int, int>();
        static Touch[] touchList = new Touch[0];

        static Input()
        {
            Engine.onReset += Clear;
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

        public static void SetTouches(params Touch[] list) { touchList = (Touch[])list.Clone(); }

        public static void SetKey(KeyCode key, bool pressed) { Set((int)key, pressed); }

        public static void SetMouse(int button, bool pressed, Vector3 position)
        {
            mousePosition = position;
            Set(-1 - button, pressed);
        }

        public static bool GetKey(KeyCode key) { return Held((int)key); }
        public static bool GetKeyDown(KeyCode key) { return Changed((int)key, true); }
        public static bool GetKeyUp(KeyCode key) { return Changed((int)key, false); }
        public static bool GetMouseButton(int button) { return Held(-1 - button); }
        public static bool GetMouseButtonDown(int button) { return Changed(-1 - button, true); }
        public static bool GetMouseButtonUp(int button) { return Changed(-1 - button, false); }

        /// <summary>
        /// Unity has no setters for input; here a change made while Time.frameCount is n shows in
        /// GetKeyDown or GetKeyUp only while it is n + 1, and a press and release set in the same
        /// frame leave only the Up to be seen.
        /// </summary>
        static void Set(int id, bool pressed)
        {
            if (Held(id) != pressed)
            {
                down[id] = pressed;
                changedFrame[id] = Time.frameCount + 1;
            }
        }

        static bool Held(int id)
        {
            return down.TryGetValue(id, out bool pressed) && pressed;
        }

        static bool Changed(int id, bool pressed)
        {
            return Held(id) == pressed && changedFrame.TryGetValue(id, out int frame) && frame == Time.frameCount;
        }

        static void Clear()
        {
            down.Clear();
            changedFrame.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
