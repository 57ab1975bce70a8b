// Stand-in for Unity 4's UnityEngine.Input, KeyCode, Touch and TouchPhase: key, mouse and touch state that the host feeds for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> frameTouches = new List<Touch>();
        private static bool mouseDown;
        private static Vector3 mouse;

        // The object the host touched in this frame, for a touch's ray.
        internal static GameObject touched;

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static int touchCount
        {
            get { return frameTouches.Count; }
        }

        public static Touch[] touches
        {
            get { return frameTouches.ToArray(); }
        }

        // The key is down during the next frame.
        internal static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // down: the left button goes down at pos during the next frame; otherwise the mouse only moves there.
        internal static void SetMouse(bool down, Vector3 pos)
        {
            mouseDown = down;
            mouse = pos;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            frameTouches.Clear();
            mouseDown = false;
            touched = null;
        }
    }
}
