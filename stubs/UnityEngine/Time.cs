// Stand-in for UnityEngine.Time and UnityEngine.Random (Unity engine): a fixed frame step of 0.02 s scaled by
// timeScale, and a random source whose seed the host and tests can set.
namespace UnityEngine
{
    public static class Time
    {
        private static float mDeltaTime;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : mDeltaTime; }
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            mDeltaTime = step * timeScale;
            time += mDeltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            mDeltaTime = 0f;
            inFixedStep = false;
            time = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Random
    {
        private static System.Random source = new System.Random();
        private static int mSeed;

        public static int seed
        {
            get { return mSeed; }
            set
            {
                mSeed = value;
                source = new System.Random(value);
            }
        }

        public static float value { get { return (float)source.NextDouble(); } }

        /// <summary>Between min and max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }

        /// <summary>From min (included) to max (excluded); min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }
    }
}
