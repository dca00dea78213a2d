// Stand-in for Unity's UnityEngine.Material and UnityEngine.Shader: plain state, no drawing.
// A material keeps its colour, texture and offset values in dictionaries (floats and vectors are never read back,
// so not kept); `color` is "_Color", `mainTexture` is "_MainTex".
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		public Shader() {}

		// Any name gives a shader of that name (there are no real shaders here).
		public static Shader Find(string name) {
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		// The renderer this material is the per-renderer copy of (see Renderer.material).
		internal Renderer instanceOwner;

		public Shader shader { get; set; }

		// For placeholders made without a shader (e.g. loaded from Resources).
		public Material() { name = ""; }

		public Material(Shader shader) {
			name = "";
			this.shader = shader;
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset {
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public void SetColor(string name, Color value) { colors[name] = value; }

		// Unset colours read as the usual shader default: white for "_Color", else clear.
		public Color GetColor(string name) {
			Color c;
			if (colors.TryGetValue(name, out c))
				return c;
			return name == "_Color" ? Color.white : Color.clear;
		}

		public void SetFloat(string name, float value) {}

		public void SetVector(string name, Vector4 value) {}

		public void SetTexture(string name, Texture value) { textures[name] = value; }

		public Texture GetTexture(string name) {
			Texture t;
			textures.TryGetValue(name, out t);
			return t;
		}

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }

		public Vector2 GetTextureOffset(string name) {
			Vector2 v;
			offsets.TryGetValue(name, out v);
			return v;
		}
	}
}
