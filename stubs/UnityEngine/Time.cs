// Stand-in for UnityEngine.Time (Unity 5): a fixed step per frame; time is the sum of the steps.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return (float)(frameCount * (double)deltaTime); }
        }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
        }

        internal static void Reset()
        {
            frameCount = 0;
        }
    }
}
