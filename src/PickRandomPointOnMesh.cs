/*
 * Converts the mesh vertices to world positions once, in Awake, and hands out that array.
 */
using UnityEngine;
 
public class PickRandomPointOnMesh : MonoBehaviour {
 
    Vector3[] meshPointsToWorld;



	// Use this for initialization
	void Awake () {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] meshPoints = mesh.vertices;

        meshPointsToWorld = new Vector3[meshPoints.Length];

        for (int i=0; i<meshPoints.Length; i++)
        {
            // These positions are a snapshot: later moves of the transform don't change them.
            Vector3 worldPoint = transform.TransformPoint(meshPoints[i]);
            meshPointsToWorld[i] = worldPoint;
        }
    }
 
    public Vector3[] getMeshPointsToWorld()
    {
        return meshPointsToWorld;
    }
}
