// Stand-in for Unity's UnityEngine.Mathf (float maths helpers, Perlin noise) and UnityEngine.Random
// (seedable through InitState or seed, backed by System.Random).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		/// <summary>
		/// Always float.Epsilon in this stub, whereas Unity uses the smallest normal float instead
		/// on platforms that flush denormals to zero.
		/// </summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		// Round uses banker's rounding (2.5 -> 2), like Unity.
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static int Min(int a, int b) { return a < b ? a : b; }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360f);
			if (delta > 180f)
				delta -= 360f;
			return a + delta * Clamp01(t);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }

		// 2D gradient (Perlin) noise, scaled into [0, 1]; 0.5 at whole numbers.
		static readonly int[] perm = MakePermutation();

		static int[] MakePermutation()
		{
			int[] p = new int[512];
			for (int i = 0; i < 256; i++)
				p[i] = i;
			// The table is shuffled from a fixed seed, so the noise is the same on every run but
			// need not match Unity's values for the same coordinates.
			uint s = 12345u;
			for (int i = 255; i > 0; i--)
			{
				s = s * 1664525u + 1013904223u;
				int j = (int)((s >> 8) % (uint)(i + 1));
				int t = p[i]; p[i] = p[j]; p[j] = t;
			}
			for (int i = 0; i < 256; i++)
				p[256 + i] = p[i];
			return p;
		}

		static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

		static float Grad(int hash, float x, float y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		public static float PerlinNoise(float x, float y)
		{
			float fx = (float)Math.Floor(x), fy = (float)Math.Floor(y);
			int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
			float xf = x - fx, yf = y - fy;
			float u = Fade(xf), v = Fade(yf);
			int aa = perm[perm[xi] + yi], ab = perm[perm[xi] + yi + 1];
			int ba = perm[perm[xi + 1] + yi], bb = perm[perm[xi + 1] + yi + 1];
			float x1 = LerpUnclamped(Grad(aa, xf, yf), Grad(ba, xf - 1f, yf), u);
			float x2 = LerpUnclamped(Grad(ab, xf, yf - 1f), Grad(bb, xf - 1f, yf - 1f), u);
			// This stub clamps the result into [0, 1], whereas Unity's documentation notes that
			// its result can fall slightly below 0 or above 1.
			return Clamp01((LerpUnclamped(x1, x2, v) + 1f) * 0.5f);
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		static int lastSeed = Environment.TickCount;

		public static void InitState(int seed)
		{
			lastSeed = seed;
			// This stub draws from System.Random rather than Unity's own generator, so a given
			// seed gives a different sequence here than in Unity.
			rng = new System.Random(seed);
		}

		// Old API: setting the seed restarts the sequence.
		[Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
		public static int seed
		{
			get { return lastSeed; }
			set { InitState(value); }
		}

		// A float in [0, 1], both ends included.
		public static float value { get { return rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive)
				return minInclusive;
			if (minInclusive < maxExclusive)
				return rng.Next(minInclusive, maxExclusive);
			return rng.Next(maxExclusive + 1, minInclusive + 1);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					if (v.sqrMagnitude > 1e-4f)
						return v.normalized;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}
	}
}
