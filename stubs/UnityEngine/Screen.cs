// Stand-in for UnityEngine.Screen and UnityEngine.SleepTimeout (Unity 5): a fixed 1280x720 screen.

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        /// <summary>
        /// Storing a value changes nothing here; in Unity it controls screen dimming.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
