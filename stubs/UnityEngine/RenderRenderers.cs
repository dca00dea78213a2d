// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, LineRenderer,
// TrailRenderer), MeshFilter and Mesh: plain state, nothing is drawn. Like Unity, reading `material(s)` gives
// this renderer's own copy ("<name> (Instance)") of the shared material; `sharedMaterial` gives the assigned one.
using UnityEngine.Rendering;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] mats = new Material[0];

		public Renderer() {}

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set {
				Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
				m[0] = value;
				mats = m;
			}
		}

		public Material material {
			get {
				if (mats.Length == 0 || mats[0] == null)
					return null;
				Material[] m = (Material[])mats.Clone();
				m[0] = Own(m[0]);
				mats = m;
				return mats[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials {
			get {
				Material[] m = (Material[])mats.Clone();
				for (int i = 0; i < m.Length; i++)
					if (m[i] != null)
						m[i] = Own(m[i]);
				mats = m;
				return (Material[])mats.Clone();
			}
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// This renderer's copy of a material (made once, on first read).
		Material Own(Material m) {
			if (m.instanceOwner == this)
				return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			copy.instanceOwner = this;
			return copy;
		}
	}

	public class MeshRenderer : Renderer {
		public MeshRenderer() {}
	}

	public class SkinnedMeshRenderer : Renderer {
		public SkinnedMeshRenderer() {}

		public Mesh sharedMesh { get; set; }
	}

	public class SpriteRenderer : Renderer {
		public SpriteRenderer() {}

		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

		public LineRenderer() {}

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;

		// Changing the count keeps the existing points (new ones are zero).
		public int positionCount {
			get { return positions.Length; }
			set {
				Vector3[] p = new Vector3[value < 0 ? 0 : value];
				System.Array.Copy(positions, p, System.Math.Min(p.Length, positions.Length));
				positions = p;
			}
		}

		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= positions.Length)
				return;
			positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return positions[index]; }

		// Sets the first positionCount points (like Unity, the count is not changed).
		public void SetPositions(Vector3[] newPositions) {
			System.Array.Copy(newPositions, positions, System.Math.Min(positions.Length, newPositions.Length));
		}

		public void SetWidth(float start, float end) {
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end) {
			startColor = start;
			endColor = end;
		}
	}

	public class TrailRenderer : Renderer {
		public TrailRenderer() {}

		public float time { get; set; } = 5f;
	}

	public class MeshFilter : Component {
		public MeshFilter() {}

		public Mesh sharedMesh { get; set; }

		// Like Unity: the first read makes this filter's own copy of the shared mesh (an empty mesh if none).
		public Mesh mesh {
			get {
				if (sharedMesh == null || sharedMesh.instanceOwner != this) {
					Mesh m = sharedMesh == null ? new Mesh() : new Mesh(sharedMesh);
					m.instanceOwner = this;
					sharedMesh = m;
				}
				return sharedMesh;
			}
			set {
				if (value != null && value.instanceOwner == null)
					value.instanceOwner = this;
				sharedMesh = value;
			}
		}
	}

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];

		// The mesh filter this mesh is the own copy of (see MeshFilter.mesh).
		internal MeshFilter instanceOwner;

		public Mesh() { name = ""; }

		internal Mesh(Mesh source) {
			name = source.name + " Instance";
			verts = source.verts;
		}

		// The array is copied in and out, as in Unity.
		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		// Nothing here reads a mesh's bounds or normals, so there is nothing to work out.
		public void RecalculateBounds() {}

		public void RecalculateNormals() {}
	}
}
