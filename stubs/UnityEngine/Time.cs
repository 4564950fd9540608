// Stand-in for UnityEngine.Time (Unity 5): a fixed step per frame; time is the sum of the steps.
namespace UnityEngine
{
    public static class Time
    {
        private static double now;

        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return (float)now; }
        }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            now = frameCount * (double)deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            now = 0;
        }
    }
}
