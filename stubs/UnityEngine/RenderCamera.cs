// Stand-in for Unity's Camera (state plus real screen/viewport/world conversions through its transform and
// projection matrix; nothing is rendered), CameraClearFlags, Light, LightShadows and Skybox.
using UnityEngine.Rendering;

namespace UnityEngine {
	public enum CameraClearFlags {
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public class Camera : Behaviour {
		Matrix4x4? customMatrix;
		float? customAspect;

		public Camera() {}

		// The first enabled camera, on an active object, tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		[System.Obsolete("Use Camera.fieldOfView instead.")]
		public float fov {
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }

		// The target texture's size, or the screen's, times the viewport rect.
		public int pixelWidth { get { return (int)(TargetWidth() * rect.width); } }
		public int pixelHeight { get { return (int)(TargetHeight() * rect.height); } }

		// Width over height of the pixel rect unless set.
		public float aspect {
			get {
				if (customAspect.HasValue)
					return customAspect.Value;
				return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
			}
			set { customAspect = value; }
		}

		// Made from the perspective or orthographic settings until a matrix is set.
		public Matrix4x4 projectionMatrix {
			get {
				if (customMatrix.HasValue)
					return customMatrix.Value;
				if (orthographic) {
					float h = orthographicSize, w = orthographicSize * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { customMatrix = value; }
		}

		// World to camera space (OpenGL style: the camera looks down -z).
		public Matrix4x4 worldToCameraMatrix {
			get {
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, 1f)).inverse;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 c = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
			float w = clip.w == 0f ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			// Unproject the pixel's near and far points, then take the point at distance z in front.
			Matrix4x4 inv = projectionMatrix.inverse;
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
			Vector3 near = inv.MultiplyPoint(new Vector3(x, y, -1f));
			Vector3 far = inv.MultiplyPoint(new Vector3(x, y, 1f));
			float t = far.z == near.z ? 0f : (-position.z - near.z) / (far.z - near.z);
			Vector3 c = near + (far - near) * t;
			return worldToCameraMatrix.inverse.MultiplyPoint(c);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(rect.x * TargetWidth() + v.x * pixelWidth, rect.y * TargetHeight() + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 v = ScreenToViewport(position);
			Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 b = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}

		Vector3 ScreenToViewport(Vector3 p) {
			float pw = pixelWidth == 0 ? 1f : pixelWidth, ph = pixelHeight == 0 ? 1f : pixelHeight;
			return new Vector3((p.x - rect.x * TargetWidth()) / pw, (p.y - rect.y * TargetHeight()) / ph, p.z);
		}

		float TargetWidth() { return targetTexture != null ? targetTexture.width : Screen.width; }
		float TargetHeight() { return targetTexture != null ? targetTexture.height : Screen.height; }
	}

	public enum LightShadows {
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public class Light : Behaviour {
		public Light() {}

		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightShadows shadows { get; set; } = LightShadows.None;
		public LightShadowResolution shadowResolution { get; set; } = LightShadowResolution.FromQualitySettings;
	}

	public class Skybox : Behaviour {
		public Skybox() {}

		public Material material { get; set; }
	}
}
