// Engine stand-in: Input, Touch, TouchPhase, KeyCode, Gyroscope; fed by Host.MouseDown/MouseUp/Touch/Gyro/Key.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Stationary. A touch here exists only in a frame it was queued for, since
    /// NewFrame clears them.
    /// </summary>
    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode { None = 0, Return = 13, Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
    }

    public static class Input
    {
        internal static bool[] down = new bool[3], up = new bool[3];
        internal static List<Touch> touches = new List<Touch>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Events last one frame.
        internal static void NewFrame()
        {
            down = new bool[3]; up = new bool[3];
            touches.Clear();
            keys.Clear();
        }
        internal static void Reset()
        {
            NewFrame();
            mousePosition = Vector3.zero;
            gyro = new Gyroscope();
        }
    }
}
