/*
 * Lets a mesh be edited through one marker object per distinct vertex position. Awake groups the
 * mesh vertices that share a position, so seams and corners move as one point. CreateEditorPoints
 * spawns the markers as children. Every edit follows the same order: move the markers, read their
 * local positions into uniqueVertices with UpdateMeshPosition, copy each position to every vertex
 * index in its group, then push the array back into the mesh and recalculate bounds and normals.
 * RandomizePos jitters the markers, and ResetToOrigPos restores the positions saved when the
 * markers were created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class procedural_mesh_fun : MonoBehaviour
{


    Mesh mesh;
    private Vector3[] vertices;
    MeshFilter mesh_filter;
    public GameObject purpleDot;
    private GameObject[] editorPoints;
    private Vector3[] originalPositions;


    CubeMover player_script;

    public Vector3 meshScale;

    /// <summary>
    /// uniqueVertices[k] and uniqueIndices[k] belong together: the position and every mesh index
    /// that shares it.
    /// </summary>
    public List<Vector3> uniqueVertices = new List<Vector3>();
    public List<List<int>> uniqueIndices = new List<List<int>>();

    float chaosAmount = 0.8f;
    float yChaosAmount = 0.001f;

    float chaosAmountExp = 1.5f;



    private void Awake()
    {
        //initial vertex position intiialization
        mesh_filter = GetComponent<MeshFilter>();
        // The markers are instantiated from this empty object.
        purpleDot = new GameObject();
        mesh = mesh_filter.mesh;
        vertices = mesh.vertices;

        //1: get unique vertices
        foreach (Vector3 v in vertices)
        {
            // The first pass keeps the first-seen order, so each index in uniqueVertices also
            // names its marker.
            if (!uniqueVertices.Contains(v))
            {
                uniqueVertices.Add(v);
                uniqueIndices.Add(new List<int>());
            }
        }

        //2: and their matching indices
        int tempUnique_Index = 0;
        foreach (Vector3 unique_v in uniqueVertices)
        {
            // Scans the whole vertex array for each unique position, so the cost grows with the
            // square of the vertex count.
            for (int j = 0; j < vertices.Length; j++)
            {
                if (unique_v == vertices[j])
                {
                    uniqueIndices[tempUnique_Index].Add(j); //add onto the list
                }
            }
            tempUnique_Index++;
        }

        foreach(List<int> uniqueI in uniqueIndices)
        {
            string combineInds = String.Empty;
            foreach(int uniqueInt in uniqueI)
            {
                combineInds +=  uniqueInt.ToString() + ", " ;
            }
            combineInds = String.Empty;
        }

        CreateEditorPoints();
    }
  
    void CreateEditorPoints()
    {

        // Moves the object to the origin with no rotation while the markers are placed, so their
        // positions are not offset or rotated by the object's pose. The pose is restored
        // afterwards.
        Vector3 origAngle = transform.eulerAngles;
        Vector3 origPos = transform.position;
        transform.position = Vector3.zero;
		transform.eulerAngles = Vector3.zero;

        editorPoints = new GameObject[uniqueVertices.Count];

        for (int i = 0; i < editorPoints.Length; i++)
        {
            GameObject tempDot = Instantiate(purpleDot);
            tempDot.transform.parent = transform;

            editorPoints[i] = tempDot;
            
            tempDot.transform.position = uniqueVertices[i];
            // Markers are named by their unique-vertex index.
            tempDot.name =  i.ToString();
        }
        transform.position = origPos;

        transform.eulerAngles = origAngle;

        // Reads the markers back as local positions, the space the mesh vertices use.
        UpdateMeshPosition();

		int tempUnique_Index = 0;
		foreach (List<int> uniqueV in uniqueIndices)
		{
            foreach (int unqiueInt in uniqueV)
            {
                vertices [unqiueInt] = uniqueVertices [tempUnique_Index]; //watch this! Adding points on each other!
            }
			tempUnique_Index++;
		}

        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh_filter.mesh = mesh;


        //slider reset stuff
        originalPositions = new Vector3[uniqueVertices.Count];
        for (int i = 0; i < uniqueVertices.Count; i++)
            originalPositions[i] = uniqueVertices[i];

    }

    private void Start()
    {
        transform.localScale = meshScale; //for scaling the cloth
    }

    public void ResetToOrigPos()
    {
        for (int ii = 0; ii < editorPoints.Length; ii++)
        {
            // Local position, because originalPositions holds mesh-space values.
            editorPoints[ii].transform.localPosition = originalPositions[ii];
            // "a.transform.position = b.transform.position;" will not work
            uniqueVertices[ii] = originalPositions[ii];
        }

        UpdateMeshPosition();
        int tempUnique_Index = 0;
        foreach (List<int> uniqueV in uniqueIndices)
        {
            foreach (int unqiueInt in uniqueV)
            {
                vertices[unqiueInt] = uniqueVertices[tempUnique_Index]; //watch this! Adding points on each other!
            }
            tempUnique_Index++;
        }

        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh_filter.mesh = mesh;

    }

    public void RandomizePos()
    {
        // Only every third marker moves: up to 0.8 units on x and z and at most 0.001 upward, in
        // world space.
        for (int i = 0; i < editorPoints.Length; i++)
        {
            //fine tune, only allow certain points
            if (i % 3 == 0)
                editorPoints[i].transform.position += new Vector3(UnityEngine.Random.Range(-chaosAmount, chaosAmount),
                                                                    UnityEngine.Random.Range (0, yChaosAmount),
                                                                    UnityEngine.Random.Range(-chaosAmount, chaosAmount));
        }

        UpdateMeshPosition();
        int tempUnique_Index = 0;
        foreach (List<int> uniqueV in uniqueIndices)
        {
            foreach (int unqiueInt in uniqueV)
            {
                vertices[unqiueInt] = uniqueVertices[tempUnique_Index]; //watch this! Adding points on each other!
            }
            tempUnique_Index++;
        }

        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh_filter.mesh = mesh;


    }



    /// <summary>
    /// Must run before the vertex copy loops, which read uniqueVertices rather than the markers.
    /// </summary>
    void UpdateMeshPosition()
    {
        for (int ii = 0; ii < editorPoints.Length; ii++)
        {
            uniqueVertices[ii] = editorPoints[ii].transform.localPosition;
        }
    }
    
    void Update()
    {
	
	}
}
