// Stand-ins for Unity's Cinematic Image Effects (UnityStandardAssets.CinematicEffects), written from their
// callers in src/: plain components whose settings keep what is set; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
	public class Bloom : MonoBehaviour
	{
		public struct Settings
		{
			public float intensity;
		}

		public Settings settings = new Settings { intensity = 0.8f };
	}

	public class LensAberrations : MonoBehaviour
	{
		public struct ChromaticAberrationSettings
		{
			public float amount;
		}

		public ChromaticAberrationSettings chromaticAberration;
	}

	public class TiltShift : MonoBehaviour
	{
	}
}
