// Stand-in for Unity's ParticleSystem: play state and time only, no particles are simulated.
// (A Component, so the player loop sends it nothing: time is read off Time.time.)
namespace UnityEngine {
	public class ParticleSystem : Component {
		bool playing, paused;
		float startTime, pausedAt;

		public ParticleSystem() {}

		// Like Unity's default: 5 s, looping.
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;

		// Seconds into the current cycle.
		public float time {
			get {
				Refresh();
				if (!playing && !paused)
					return 0f;
				float t = (paused ? pausedAt : Time.time) - startTime;
				return loop && duration > 0f ? t % duration : t;
			}
		}

		public bool isPlaying { get { Refresh(); return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { Refresh(); return !playing && !paused; } }

		public void Play() {
			Refresh();
			if (paused)
				startTime += Time.time - pausedAt;
			else if (!playing)
				startTime = Time.time;
			playing = true;
			paused = false;
		}

		public void Pause() {
			Refresh();
			if (playing && !paused) {
				paused = true;
				pausedAt = Time.time;
			}
		}

		public void Stop() {
			playing = false;
			paused = false;
		}

		public void Clear() {}

		// A system that doesn't loop stops once its duration has passed.
		void Refresh() {
			if (playing && !paused && !loop && Time.time - startTime >= duration)
				playing = false;
		}
	}
}
