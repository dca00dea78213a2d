// Stand-in for ProBuilder 2's ProBuilder2.Common (pb_Object, pb_Face, pb_ShapeGenerator, pb_Constant, Axis),
// written from its caller HighlightNearestFace. PlaneGenerator builds a real grid of quad faces; SetFaceColor
// only keeps the colours given, and SetFaceMaterial/ToMesh/Refresh/RefreshColors do nothing.
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
	public enum Axis
	{
		Right,
		Left,
		Up,
		Forward,
		Backward
	}

	// One face: two triangles over four vertices of its own.
	public class pb_Face
	{
		public int[] distinctIndices { get; private set; }

		internal pb_Face(int[] indices)
		{
			List<int> distinct = new List<int>();
			foreach (int i in indices)
				if (!distinct.Contains(i))
					distinct.Add(i);
			distinctIndices = distinct.ToArray();
		}
	}

	public class pb_Object : MonoBehaviour
	{
		public Vector3[] vertices { get; private set; }
		public pb_Face[] faces { get; private set; }
		// Per-vertex colours, white until SetFaceColor paints a face.
		public Color[] colors { get; private set; }

		internal void Build(Vector3[] vertices, pb_Face[] faces)
		{
			this.vertices = vertices;
			this.faces = faces;
			colors = new Color[vertices.Length];
			for (int i = 0; i < colors.Length; i++)
				colors[i] = Color.white;
		}

		public void SetFaceMaterial(pb_Face[] faces, Material material)
		{
		}

		public void SetFaceColor(pb_Face face, Color color)
		{
			foreach (int i in face.distinctIndices)
				colors[i] = color;
		}

		public void ToMesh()
		{
		}

		public void Refresh()
		{
		}

		public void RefreshColors()
		{
		}
	}

	public static class pb_ShapeGenerator
	{
		// A width x height plane centred on the origin, facing axis, split into (widthCuts + 1) x (heightCuts + 1)
		// quad faces, on a new GameObject.
		public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
		{
			int columns = widthCuts + 1;
			int rows = heightCuts + 1;
			float faceWidth = width / columns;
			float faceHeight = height / rows;
			Vector3[] vertices = new Vector3[columns * rows * 4];
			pb_Face[] faces = new pb_Face[columns * rows];
			int f = 0;
			for (int y = 0; y < rows; y++)
			{
				for (int x = 0; x < columns; x++)
				{
					float x0 = x * faceWidth - width * 0.5f;
					float y0 = y * faceHeight - height * 0.5f;
					int v = f * 4;
					vertices[v] = Place(x0, y0, axis);
					vertices[v + 1] = Place(x0 + faceWidth, y0, axis);
					vertices[v + 2] = Place(x0, y0 + faceHeight, axis);
					vertices[v + 3] = Place(x0 + faceWidth, y0 + faceHeight, axis);
					faces[f] = new pb_Face(new int[] { v, v + 1, v + 2, v + 1, v + 3, v + 2 });
					f++;
				}
			}
			GameObject go = new GameObject("Plane");
			pb_Object pb = go.AddComponent<pb_Object>();
			pb.Build(vertices, faces);
			return pb;
		}

		// Puts a point of the plane's 2D grid into 3D so the plane faces axis.
		static Vector3 Place(float u, float v, Axis axis)
		{
			switch (axis)
			{
				case Axis.Right:
				case Axis.Left:
					return new Vector3(0f, v, u);
				case Axis.Forward:
				case Axis.Backward:
					return new Vector3(u, v, 0f);
				default:
					return new Vector3(u, 0f, v);
			}
		}
	}

	public static class pb_Constant
	{
		static Material defaultMaterial;

		// The material new faces use; one shared placeholder.
		public static Material DefaultMaterial
		{
			get
			{
				if (defaultMaterial == null)
					defaultMaterial = new Material(Shader.Find("Standard"));
				return defaultMaterial;
			}
		}
	}
}
