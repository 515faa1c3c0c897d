// Stand-in for Unity's Input (with Touch, TouchPhase, KeyCode). There is no device: no touches.
// The Player presses keys and taps with SimulateKeyDown / SimulateMouseButtonUp, which take effect
// during the next frame only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        Q = 113,
        F1 = 282,
        F2 = 283,
        F3 = 284
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> sKeyDownFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> sMouseUpFrame = new Dictionary<int, int>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return sKeyDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            int frame;
            return sMouseUpFrame.TryGetValue(button, out frame) && frame == Time.frameCount;
        }

        public static void SimulateKeyDown(KeyCode key) { sKeyDownFrame[key] = Time.frameCount + 1; }
        public static void SimulateMouseButtonUp(int button) { sMouseUpFrame[button] = Time.frameCount + 1; }

        internal static void Reset()
        {
            sKeyDownFrame.Clear();
            sMouseUpFrame.Clear();
        }
    }
}
