// Stand-in for Unity's ParticleSystem: no particles are simulated; it only keeps the loop flag the scripts set
// (nothing in src/ reads a system's play state or time).
namespace UnityEngine {
	public class ParticleSystem : Component {
		public ParticleSystem() {}

		// Like Unity's default: looping.
		public bool loop { get; set; } = true;

		public void Play() {}

		public void Stop() {}

		public void Clear() {}
	}
}
