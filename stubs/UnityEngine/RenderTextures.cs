// Stand-in for Unity's textures and sprites: Texture, Texture2D (a real Color[] of pixels, row 0 at the bottom
// as in Unity), RenderTexture (size only, no pixels), TextureFormat, Sprite, and ImageConversion
// (PNG bytes through the BigGustave package; other formats fail like a bad image in Unity).
using System.IO;
using BigGustave;

namespace UnityEngine {
	public enum TextureFormat {
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object {
		internal int w, h;

		public Texture() { name = ""; }

		public virtual int width {
			get { return w; }
			set { w = value; }
		}

		public virtual int height {
			get { return h; }
			set { h = value; }
		}
	}

	public class Texture2D : Texture {
		Color[] pixels;

		// For placeholders (e.g. art loaded from Resources) and copies: a 2x2 texture.
		public Texture2D() : this(2, 2) {}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
			Reset(width, height);
		}

		// A Texture2D's size only changes through Resize and LoadImage.
		public override int width {
			get { return w; }
			set { throw new System.NotSupportedException("Texture2D.width can't be set"); }
		}

		public override int height {
			get { return h; }
			set { throw new System.NotSupportedException("Texture2D.height can't be set"); }
		}

		void Reset(int width, int height) {
			w = width < 0 ? 0 : width;
			h = height < 0 ? 0 : height;
			pixels = new Color[w * h];
		}

		// Coordinates outside the texture repeat (the default wrap mode).
		public Color GetPixel(int x, int y) {
			if (w == 0 || h == 0)
				return Color.clear;
			x = ((x % w) + w) % w;
			y = ((y % h) + h) % h;
			return pixels[y * w + x];
		}

		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= w || y >= h)
				return;
			pixels[y * w + x] = color;
		}

		// Row by row from the bottom row up.
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors) {
			if (colors == null || colors.Length < pixels.Length)
				throw new System.ArgumentException("Array size must be at least width*height");
			Color[] p = new Color[pixels.Length];
			System.Array.Copy(colors, p, p.Length);
			pixels = p;
		}

		// New size; the content is cleared (Unity leaves it undefined).
		public bool Resize(int width, int height) {
			Reset(width, height);
			return true;
		}

		// There is no screen or render-texture content to read: the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY) {}

		public void Apply() {}

		// Unity's stand-in for an image it can't read: an 8x8 texture.
		internal void SetBadImage() {
			Reset(8, 8);
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = new Color(1f, 0f, 0f, 1f);
		}

		internal bool Load(byte[] data) {
			Png png;
			try {
				png = Png.Open(data, (IChunkVisitor)null);
			} catch (System.Exception) {
				SetBadImage();
				return false;
			}
			Reset(png.Width, png.Height);
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					// PNG rows go down from the top; Unity's go up from the bottom.
					Pixel p = png.GetPixel(x, h - 1 - y);
					pixels[y * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			}
			return true;
		}

		internal byte[] Encode() {
			PngBuilder builder = PngBuilder.Create(w, h, true);
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					Color c = pixels[y * w + x];
					builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, h - 1 - y);
				}
			}
			using (MemoryStream stream = new MemoryStream()) {
				builder.Save(stream);
				return stream.ToArray();
			}
		}

		static byte ToByte(float v) {
			return (byte)System.Math.Round(System.Math.Clamp(v, 0f, 1f) * 255f);
		}
	}

	public static class ImageConversion {
		// Replaces the texture's size and pixels with the PNG's; false (and an 8x8 texture) if it can't be read.
		public static bool LoadImage(this Texture2D tex, byte[] data) {
			return tex.Load(data);
		}

		public static byte[] EncodeToPNG(this Texture2D tex) {
			return tex.Encode();
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active { get; set; }

		public RenderTexture() : this(256, 256, 0) {}

		public RenderTexture(int width, int height, int depth) {
			w = width;
			h = height;
		}

		public bool enableRandomWrite { get; set; }
	}

	public class Sprite : Object {
		public Sprite() { name = ""; }

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
			Sprite s = new Sprite();
			s.texture = texture;
			return s;
		}
	}
}
