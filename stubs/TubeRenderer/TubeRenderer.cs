// Stand-in for the community TubeRenderer script, written from its callers (Proc_tube, Tree_parent,
// Tree_child, FloorVines, GrowVinesOnMesh, tube_bodyPart): it keeps the tube's vertices; no mesh is built.
using UnityEngine;

public class TubeRenderer : MonoBehaviour
{
	// One ring of the tube; only its centre is kept (nothing reads its radius or colour).
	public class TubeVertex
	{
		public Vector3 point;

		public TubeVertex(Vector3 pt, float r, Color c)
		{
			point = pt;
		}
	}

	public TubeVertex[] vertices;
}
