// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity 5): plays back the taps and swipes the host queues, one state per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Space = 32
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private const int SwipeMoves = 20;

        // What one frame of queued input holds: its touches and the state of mouse button 0 at a position.
        private sealed class FrameInput
        {
            public Touch[] touches;
            public Vector3 mouse;
            public bool down, up;
        }

        private static readonly Queue<FrameInput> queued = new Queue<FrameInput>();
        private static FrameInput current = Idle();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// This hands back the stored array itself, so a caller's changes show in later reads this
        /// frame; Unity returns a fresh copy on each read.
        /// </summary>
        public static Touch[] touches
        {
            get { return current.touches; }
        }

        public static int touchCount
        {
            get { return current.touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return current.touches[index];
        }

        /// <summary>
        /// Only button 0 is ever reported down or up here, unlike Unity, which also reports buttons
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && current.down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && current.up;
        }

        // No axis or key is ever driven: only the scripts' unused desktop controls read them.
        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        // Frame 1: the touch begins and mouse button 0 goes down at (x, y); frame 2: both end there.
        public static void QueueTap(float x, float y)
        {
            Vector2 at = new Vector2(x, y);
            Queue(at, TouchPhase.Began);
            Queue(at, TouchPhase.Ended);
        }

        // Begins at p1, moves over SwipeMoves frames to p2, and ends (or, as the system may, is cancelled) at p2.
        public static void QueueSwipe(float x1, float y1, float x2, float y2, TouchPhase last = TouchPhase.Ended)
        {
            Queue(new Vector2(x1, y1), TouchPhase.Began);
            for (int i = 1; i <= SwipeMoves; i++)
            {
                float t = (float)i / SwipeMoves;
                Queue(new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t), TouchPhase.Moved);
            }
            Queue(new Vector2(x2, y2), last);
        }

        public static void SetMousePosition(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
        }

        // Called by the engine at the start of each frame: the next queued state, or no touches and no buttons.
        public static void NextFrame()
        {
            current = queued.Count > 0 ? queued.Dequeue() : Idle();
            if (current.touches.Length > 0)
            {
                mousePosition = current.mouse;
            }
        }

        internal static void Reset()
        {
            queued.Clear();
            current = Idle();
            mousePosition = Vector3.zero;
        }

        private static void Queue(Vector2 position, TouchPhase phase)
        {
            FrameInput frame = new FrameInput();
            frame.touches = new[] { new Touch { fingerId = 0, position = position, phase = phase } };
            frame.mouse = position;
            frame.down = phase == TouchPhase.Began;
            frame.up = phase == TouchPhase.Ended;
            queued.Enqueue(frame);
        }

        private static FrameInput Idle()
        {
            FrameInput frame = new FrameInput();
            frame.touches = new Touch[0];
            return frame;
        }
    }
}
