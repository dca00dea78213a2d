/*
 * Distorts an object's mesh at runtime by moving its vertices and writing them back each time.
 * MessUp runs every frame and jitters every vertex at random. Contract pulls the vertices toward
 * the local origin, and Melt makes the mesh sag from the top down. All three share currentVertices
 * and the y range found in Start.
 */
using UnityEngine;

public class Melt_script : MonoBehaviour {

    MeshFilter mf;
    MeshRenderer mr;

    Mesh originalMesh;

    [SerializeField]
    Vector3[] originalVertices = null;
    Vector3[] currentVertices;

    [SerializeField]
    float meltPoint;
    public float meltValue = 0.1f;

    public Vector3 loc;

    float timer;

    [SerializeField]
    float lowestPointOfMesh = 1000f;

    [SerializeField]
    float highestPointOfMesh = -1000f;

    float randomPoint;

    bool corrupted;

    float lerpVal;

    // Use this for initialization
    void Start () {
        mf = GetComponent<MeshFilter>();
        mr = GetComponent<MeshRenderer>();

        originalMesh = mf.mesh;
        originalVertices = originalMesh.vertices;
        // Arrays are reference types, so currentVertices and originalVertices are the same array,
        // and edits through one show in the other.
        currentVertices = originalVertices;

        foreach (Vector3 v in originalVertices)
        {
            if (v.y < lowestPointOfMesh)
            {
                lowestPointOfMesh = v.y;
            }

            if(v.y > highestPointOfMesh)
            {
                highestPointOfMesh = v.y;
            }
        }

        // Melting starts at the top of the mesh and works downward.
        meltPoint = highestPointOfMesh;

        print(originalVertices[0]);
        print(lowestPointOfMesh);
        
        timer = 0f;
        randomPoint = Random.Range(5f, 30f);

        // This replaces any value set in the inspector.
        meltValue = 0.01f;
    }
	
	// Update is called once per frame
	void Update () {
        MessUp();
    }

    void MessUp()
    {
        for (int i = 0; i < originalVertices.Length; i++)
        {
            // The offsets add up from frame to frame, so the vertices wander like a random walk.
            // The sideways moves are half the size of the vertical ones.
            float newX = currentVertices[i].x + Random.Range(-meltValue/2f, meltValue / 2f);
            float newY = currentVertices[i].y - Random.Range(-meltValue, meltValue);
            float newZ = currentVertices[i].z + Random.Range(-meltValue / 2f, meltValue / 2f);
            currentVertices[i] = new Vector3(newX, newY, newZ);
        }
        
        mf.mesh.vertices = currentVertices;
        mf.mesh.RecalculateNormals();
        mf.mesh.RecalculateBounds();
    }

    void Contract()
    {
        // lerpVal keeps growing, so each call pulls the vertices toward the origin by a larger
        // fraction, and the shrinking speeds up.
        lerpVal += Time.deltaTime / 10f;
        for (int i = 0; i < originalVertices.Length; i++)
        {
            currentVertices[i] = Vector3.Lerp(currentVertices[i], Vector3.zero, lerpVal);
        }

        mf.mesh.vertices = currentVertices;
        mf.mesh.RecalculateNormals();
        mf.mesh.RecalculateBounds();
    }

    void Melt()
    {
        for (int i = 0; i < currentVertices.Length - 1; i++)
        {
            // Only vertices above the melt line move. They only drift downward in y, by 0 to
            // meltValue.
            if (currentVertices[i].y > meltPoint)
            {
                float newX = currentVertices[i].x + Random.Range(-meltValue / 2f, meltValue / 2f);
                float newY = currentVertices[i].y - Random.Range(0f, meltValue);
                float newZ = currentVertices[i].z + Random.Range(-meltValue / 2f, meltValue / 2f);
                currentVertices[i] = new Vector3(newX, newY, newZ);
            }
        }

        // With a y range from -1 to 1 and meltValue at 0.01, the melt line reaches the bottom
        // after 200 calls and then stays clamped there.
        meltPoint -= meltValue;
        meltPoint = Mathf.Clamp(meltPoint, lowestPointOfMesh, highestPointOfMesh);

        mf.mesh.vertices = currentVertices;
        mf.mesh.RecalculateNormals();
        mf.mesh.RecalculateBounds();
    }
}
