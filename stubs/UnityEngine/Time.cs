// Stand-in for Unity's UnityEngine.Time: a fixed 0.02 s frame; deltaTime and time follow timeScale,
// the unscaled and real-time clocks do not. realtimeSinceStartup is this same frame clock, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		const float step = 0.02f;
		static double scaledClock, unscaledClock, levelClock;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = step;
		public static int frameCount { get; private set; }

		public static float unscaledDeltaTime { get { return step; } }
		public static float deltaTime { get { return step * timeScale; } }
		public static float time { get { return (float)scaledClock; } }
		public static float unscaledTime { get { return (float)unscaledClock; } }
		public static float realtimeSinceStartup { get { return (float)unscaledClock; } }
		public static float timeSinceLevelLoad { get { return (float)levelClock; } }

		internal static void NewFrame()
		{
			frameCount++;
			scaledClock += deltaTime;
			unscaledClock += step;
			levelClock += deltaTime;
		}

		// Whether Time.time has come to t (float sums of 0.02 drift, so a little slack).
		internal static bool Reached(float t) { return scaledClock + 1e-4 >= t; }

		internal static void LevelLoaded() { levelClock = 0; }

		internal static void ResetState()
		{
			scaledClock = unscaledClock = levelClock = 0;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = step;
		}
	}
}
