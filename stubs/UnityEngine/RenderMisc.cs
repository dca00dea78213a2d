// Stand-in for Unity's drawing helpers (Graphics, GL, Gizmos, GUI: nothing is drawn) and the
// UnityEngine.Rendering enums the scripts use.
namespace UnityEngine.Rendering {
	public enum ShadowCastingMode {
		Off = 0,
		On = 1
	}

	public enum LightShadowResolution {
		FromQualitySettings = -1,
		Low = 0
	}
}

namespace UnityEngine {
	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest, Material mat) {}
	}

	public static class GL {
		public static bool wireframe { get; set; }
	}

	public static class Gizmos {
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawCube(Vector3 center, Vector3 size) {}
		public static void DrawSphere(Vector3 center, float radius) {}
		public static void DrawWireSphere(Vector3 center, float radius) {}
	}

	// Immediate-mode GUI: nothing is shown, so no button is ever clicked.
	public static class GUI {
		public static bool Button(Rect position, string text) { return false; }
		public static string TextArea(Rect position, string text) { return text; }
	}
}
