// Stand-in for the Unity engine (not Unity's code): input, set by the host between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool pressed;
        static bool wasPressed;
        static bool down;
        static Touch[] current = new Touch[0];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Host side: the touches of the next frame. Began lasts one frame, then the touch stays
        // stationary; an ended touch goes away after its frame. As on a phone, the first touch also
        // moves the mouse and holds button 0.
        public static void SetTouches(params Touch[] touches)
        {
            current = touches;
            pressed = touches.Length > 0 && touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
            if (touches.Length > 0)
            {
                mouse = touches[0].position;
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // Host side: the key is down during the next frame.
        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        internal static void BeginFrame()
        {
            down = pressed && !wasPressed;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            wasPressed = pressed;
            current = current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { if (t.phase == TouchPhase.Began) t.phase = TouchPhase.Stationary; return t; }).ToArray();
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;
            pressed = wasPressed = down = false;
            current = new Touch[0];
            axes.Clear();
            keysDown.Clear();
            keysNext.Clear();
        }
    }
}
