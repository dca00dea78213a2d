/*
 * Reshapes a wall mesh to fit where its two door children stand. Awake groups the mesh's vertex
 * slots by equal position into unique vertices, and picks the doors' reference positions from the
 * parent's name. Start moves chosen unique vertices by each door's offset from its reference and
 * writes every unique position back into all its slots. It then rebuilds bounds and normals, tags
 * the wall, adds a non-convex mesh collider and marks the parent and its children static.
 */
using System.Collections.Generic;
using UnityEngine;

public class Procedural_mesh : MonoBehaviour
{
    public List<Vector3> uniqueVertices = new List<Vector3>();
    /// <summary>
    /// uniqueIndices[k] holds every index into the mesh vertex array whose position equals
    /// uniqueVertices[k]; both lists are filled in the same order, so they stay aligned.
    /// </summary>
    public List<List<int>> uniqueIndices = new List<List<int>>();

    private Mesh mesh;
    private Vector3[] vertices;
    private MeshFilter mesh_filter;
    private GameObject[] editorPoints;

    public GameObject door1_obj;
    public GameObject door2_obj;

    private Vector3 door1_position;
    private Vector3 door2_position;

    //parent name
    private string parentName;

    // Use this for initialization
    private void Awake()
    {
        parentName = transform.parent.gameObject.name;
        mesh_filter = GetComponent<MeshFilter>();
        mesh = mesh_filter.mesh;
        vertices = mesh.vertices;

        // Split vertices at one corner, such as those of different faces, compare equal and merge
        // into one unique vertex, so they later move together.
        foreach (Vector3 vertex in vertices)
        {
            if (!uniqueVertices.Contains(vertex))
            {
                uniqueVertices.Add(vertex);
                uniqueIndices.Add(new List<int>());
            }
        }

        int j = 0;
        foreach (Vector3 vertex in uniqueVertices)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                if (vertex == vertices[i])
                {
                    uniqueIndices[j].Add(i);
                }
            }
            j++;
        }

        foreach (List<int> list in uniqueIndices)
        {
            string print = string.Empty;
            foreach (int index in list)
            {
                print += index.ToString() + ", ";
            }
        }

        // The doors are taken as the parent's second and third children, replacing any values set
        // in the inspector.
        door1_obj = transform.parent.GetChild(1).gameObject;
        door2_obj = transform.parent.GetChild(2).gameObject;

        // These are the door positions the mesh was modelled around, and each door's offset is
        // measured from them; a parent name matching neither pattern leaves both at zero.
        if (parentName.Contains("levelWall2"))
        {
            door1_position = new Vector3(13f, 0f, 0);
            door2_position = new Vector3(0, 0, -13f);
        }
        if (parentName.Contains("levelWall3"))
        {
            door1_position = new Vector3(13f, 0f, 0);
            door2_position = new Vector3(-13f, 0, 0);
        }
        CreateEditorPoints();
    }

    private void CreateEditorPoints()
    {
        editorPoints = new GameObject[uniqueVertices.Count];
        for (int i = 0; i < editorPoints.Length; i++)
        {
            GameObject go = new GameObject();
            go.transform.parent = transform;
            editorPoints[i] = go;
            go.transform.position = uniqueVertices[i];
            go.name = i.ToString();
        }
    }

    // Use this for initialization
    private void Start()
    {
        // The door offsets must be applied to uniqueVertices before they are copied back into the
        // vertex array below, or moving the doors would have no effect.
        UpdateMeshPosition();
        int i = 0;
        foreach (List<int> list in uniqueIndices)
        {
            foreach (int index in list)
            {
                vertices[index] = uniqueVertices[i];
            }
            i++;
        }
        // Normals are recalculated because moved vertices change face directions; the collider is
        // added afterwards so it is built from the reshaped mesh.
        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh_filter.mesh = mesh;

        gameObject.tag = "Wall";
        gameObject.layer = 13;
        gameObject.AddComponent<MeshCollider>();
        GetComponent<MeshCollider>().convex = false;

        transform.parent.gameObject.isStatic = true;

        for (int i2 = 0; i2 < transform.parent.childCount; i2++)
        {
            transform.parent.GetChild(i2).gameObject.isStatic = true;
        }
    }

    /// <summary>
    /// Each door's offset is its current local position minus its reference. For example, a
    /// levelWall2 door 1 at (15, 0, 0) gives (2, 0, 0), which is added to each unique vertex listed
    /// for that door. The reference is then overwritten with the current position, so a second call
    /// would add only the movement since the first.
    /// </summary>
    private void UpdateMeshPosition()
    {
        Vector3 door1_updatedPosition = door1_obj.transform.localPosition - door1_position;
        Vector3 door2_updatedPosition = door2_obj.transform.localPosition - door2_position;

        door1_position = door1_obj.transform.localPosition;
        door2_position = door2_obj.transform.localPosition;
        if (parentName.Contains("levelWall2"))
        {
            for (int i = 0; i < uniqueVertices.Count; i++)
            {
                if (i == 8 || i == 9 || i == 10 || i == 11 || i == 15 || i == 26)
                {
                    uniqueVertices[i] += door1_updatedPosition;
                }
                if (i == 53 || i == 55 || i == 56 || i == 60 || i == 62 || i == 63)
                {
                    uniqueVertices[i] += door1_updatedPosition;
                }
                if (i == 38 || i == 39 || i == 40 || i == 41 || i == 42 || i == 43)
                {
                    uniqueVertices[i] += door2_updatedPosition;
                }
                if (i == 45 || i == 46 || i == 50 || i == 51 || i == 58 || i == 61)
                {
                    uniqueVertices[i] += door2_updatedPosition;
                }
            }
        }
        if (parentName.Contains("levelWall3"))
        {
            for (int i = 0; i < uniqueVertices.Count; i++)
            {
                if (i == 8 || i == 9 || i == 10 || i == 11 || i == 15 || i == 26)
                {
                    uniqueVertices[i] += door1_updatedPosition;
                }
                if (i == 49 || i == 57 || i == 59 || i == 60 || i == 62 || i == 63)
                {
                    uniqueVertices[i] += door1_updatedPosition;
                }
                if (i == 19 || i == 20 || i == 21 || i == 28 || i == 29 || i == 31)
                {
                    uniqueVertices[i] += door2_updatedPosition;
                }
                if (i == 32 || i == 33 || i == 46 || i == 50 || i == 51 || i == 52)
                {
                    uniqueVertices[i] += door2_updatedPosition;
                }
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
