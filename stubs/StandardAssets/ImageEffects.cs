// Stand-ins for Unity Standard Assets' UnityStandardAssets.ImageEffects camera effects, written from their
// callers in src/: plain components whose fields keep what is set; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	// Base of shader-driven effects (BrightnessEffect derives from it); material is made from shader on first use.
	public class ImageEffectBase : MonoBehaviour
	{
		public Shader shader;

		Material m_Material;

		protected Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material(shader);
				return m_Material;
			}
		}
	}

	public class BloomOptimized : MonoBehaviour
	{
		public float threshold = 0.25f;
		public float intensity = 0.75f;
		public float blurSize = 1.0f;
		public int blurIterations = 1;
	}

	public class ColorCorrectionCurves : MonoBehaviour
	{
		public float saturation = 1.0f;
	}

	public class EdgeDetection : MonoBehaviour
	{
		public float sensitivityNormals = 1.0f;
		public float sampleDist = 1.0f;
		public float edgesOnly = 0.0f;
	}

	public class Grayscale : ImageEffectBase
	{
		public Texture textureRamp;
		public float rampOffset;
	}

	public class Blur : MonoBehaviour
	{
		public int iterations = 3;
		public float blurSpread = 0.6f;
	}

	public class NoiseAndScratches : MonoBehaviour
	{
	}

	public class Fisheye : MonoBehaviour
	{
		public float strengthX = 0.05f;
		public float strengthY = 0.05f;
	}

	public class VignetteAndChromaticAberration : MonoBehaviour
	{
	}

	public class MotionBlur : ImageEffectBase
	{
	}
}
