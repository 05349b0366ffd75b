// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// Input with the one touch the host gives for a frame.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's five touch phases are defined here: Stationary (2) and Canceled (4)
    /// are absent.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
    }

    public struct Touch
    {
        TouchPhase m_Phase;
        Vector2 m_Position;

        internal Touch(TouchPhase phase, Vector2 position)
        {
            m_Phase = phase;
            m_Position = position;
        }

        public TouchPhase phase
        {
            get { return m_Phase; }
        }

        internal Vector2 position
        {
            get { return m_Position; }
        }
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static float s_Axis;
        internal static Vector2 s_MousePosition;

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        /// <summary>
        /// True only for button 0 when the frame's touch has Ended, while Unity reads the real
        /// mouse buttons.
        /// </summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Ended;
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? s_Axis : 0f;
        }

        internal static void Set(Touch touch, float axis)
        {
            s_Touches = new Touch[] { touch };
            s_MousePosition = touch.position;
            s_Axis = axis;
        }

        internal static void Clear()
        {
            s_Touches = new Touch[0];
            s_Axis = 0f;
        }

        internal static void Reset()
        {
            Clear();
            s_MousePosition = new Vector2(0f, 0f);
        }
    }
}
