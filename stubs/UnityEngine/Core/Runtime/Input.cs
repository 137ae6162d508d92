// Stand-in for the Unity engine (not rebuilt): Input state (one pointer as mouse and touch 0) fed by Player's pointer calls.
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static Vector2 s_Pos;
        static bool s_Held, s_Down, s_Touching;
        static TouchPhase s_Phase;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => new Vector3(s_Pos.x, s_Pos.y, 0f);
        /// <summary>
        /// Only button 0, the single pointer, is ever held or pressed here; Unity also reports
        /// buttons 1 and 2 of a real mouse.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        // The host has no keyboard: no key ever goes down.
        public static bool GetKeyDown(KeyCode key) => false;

        public static int touchCount => s_Touching ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (!s_Touching || index != 0) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = s_Pos, phase = s_Phase };
        }

        internal static void SetPointer(Vector2 pos, TouchPhase phase)
        {
            s_Pos = pos; s_Phase = phase; s_Touching = true;
            s_Down = phase == TouchPhase.Began;
            s_Held = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
        }

        internal static void EndFrame()
        {
            if (s_Phase == TouchPhase.Ended || s_Phase == TouchPhase.Canceled) s_Touching = false;
            else if (s_Touching) s_Phase = TouchPhase.Stationary;
            s_Down = false;
        }

        internal static void Reset()
        {
            s_Pos = Vector2.zero; s_Held = s_Down = s_Touching = false;
        }
    }
}
