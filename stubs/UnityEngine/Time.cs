// Stand-in for Unity's UnityEngine.Time: a fixed 0.02 s frame; deltaTime and time follow timeScale,
// the unscaled and real-time clocks do not. realtimeSinceStartup is this same frame clock, so runs are repeatable.
// Fixed steps run once for each fixedDeltaTime of scaled time, as many as fit into the frame; inside one,
// deltaTime is fixedDeltaTime.
namespace UnityEngine
{
	public static class Time
	{
		const float step = 0.02f;
		static double scaledClock, unscaledClock, levelClock, fixedClock;
		static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = step;
		public static int frameCount { get; private set; }

		public static float unscaledDeltaTime { get { return step; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : step * timeScale; } }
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

		// Starts the next fixed step if it falls within the frame's scaled time (else ends the fixed steps).
		internal static bool NextFixedStep()
		{
			inFixedStep = fixedClock + fixedDeltaTime <= scaledClock + 1e-5;
			if (inFixedStep)
				fixedClock += fixedDeltaTime;
			return inFixedStep;
		}

		// Whether Time.time has come to t (float sums of 0.02 drift, so a little slack).
		internal static bool Reached(float t) { return scaledClock + 1e-4 >= t; }

		internal static void LevelLoaded() { levelClock = 0; }

		internal static void ResetState()
		{
			scaledClock = unscaledClock = levelClock = fixedClock = 0;
			inFixedStep = false;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = step;
		}
	}
}
