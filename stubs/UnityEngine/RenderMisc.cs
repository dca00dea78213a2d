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

	// Immediate-mode GUI: nothing is shown; a button answers a mouse click (release) inside its rect, in GUI
	// coordinates (top left, y down).
	public static class GUI {
		public static bool Button(Rect position, string text) {
			Vector3 m = Input.mousePosition;
			float y = Screen.height - m.y;
			return Input.GetMouseButtonUp(0) && m.x >= position.x && m.x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}

		public static string TextArea(Rect position, string text) { return text; }
	}
}
