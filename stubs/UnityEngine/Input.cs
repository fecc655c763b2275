// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Input, Touch, TouchPhase, KeyCode.
// The host or a test sets the state as a device would (SetMouse, SetTouches, PressKey, acceleration, deviceOrientation).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2), int tapCount = 1)
        {
            this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition; this.tapCount = tapCount;
        }
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static bool s_bMouse, s_bMouseDown, s_bMouseUp;
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; }
        public static bool multiTouchEnabled { get; set; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int i) { return s_Touches[i]; }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity, which
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && s_bMouse; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && s_bMouseDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && s_bMouseUp; }
        /// <summary>
        /// GetKey reads the same set as GetKeyDown, so a key counts as held only during the frame
        /// after PressKey; in Unity GetKey stays true for every frame the key is held, and
        /// GetKeyDown is true only in the first.
        /// </summary>
        public static bool GetKey(KeyCode k) { return s_KeysDown.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return s_KeysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return s_KeysUp.Contains(k); }

        // Host/test side (not Unity API).
        public static void SetMouse(Vector3 pos, bool down)
        {
            mousePosition = pos;
            if (down && !s_bMouse) s_bMouseDown = true;
            if (!down && s_bMouse) s_bMouseUp = true;
            s_bMouse = down;
        }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
        // Down (and held) for the next frame, up in the frame after.
        public static void PressKey(KeyCode k) { s_KeysDown.Add(k); }

        internal static void EndFrame()
        {
            s_bMouseDown = s_bMouseUp = false;
            s_KeysUp.Clear(); s_KeysUp.UnionWith(s_KeysDown); s_KeysDown.Clear();
        }
        internal static void Reset()
        {
            s_bMouse = s_bMouseDown = s_bMouseUp = false;
            s_Touches = new Touch[0]; s_KeysDown.Clear(); s_KeysUp.Clear();
            mousePosition = Vector3.zero; acceleration = Vector3.zero; deviceOrientation = default(DeviceOrientation); multiTouchEnabled = false;
        }
    }
}
