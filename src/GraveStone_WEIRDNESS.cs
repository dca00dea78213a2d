/*
 * Jitters a private copy of the mesh each frame by scaling chosen vertices toward or away from the
 * mesh origin by Perlin noise, with a 5% chance per frame of snapping back to the original shape.
 * Each vertex has its own noise position, seeded at random in Start, so the vertices drift out of
 * step.
 */
using System;
using UnityEngine;

public class graveStone_WEIRDNESS : MonoBehaviour
{
    Mesh mesh;
    MeshFilter mf;
    Vector3[] origVertices;
    Vector3[] newVertices;

    float[] counterNums;
    public float counterIncrement;
    public float counterMin;
    public float counterMax;

    public int divisionNum = 1;

    void Start ()
    {
        mf = GetComponent<MeshFilter>();
        mesh = Instantiate(mf.mesh);

        origVertices = new Vector3[mesh.vertices.Length];
        newVertices = new Vector3[mesh.vertices.Length];
        counterNums = new float[mesh.vertices.Length];

        for (int i = 0; i < mesh.vertices.Length; i++)
        {
            origVertices[i] = mesh.vertices[i];
            counterNums[i] = UnityEngine.Random.Range(0f, 100f);
        }
    }

    void Update()
    {
        if(UnityEngine.Random.value < 0.05f)
        {
            mesh.vertices = origVertices;
        }
        else
        {
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                counterNums[i] += counterIncrement;

                // divisionNum must be at least 1 because i % 0 throws. With 3, only vertices 0, 3,
                // 6 and so on move.
                if(i % divisionNum == 0) //this is theoretically so there is a split on every x distance
                {
                    // Example: noise 0.5 with counterMax 1.2 gives 0.6, which counterMin 0.9
                    // raises to 0.9, so the vertex sits at 90% of its original offset.
                    float tempCounter = Mathf.Clamp(Mathf.PerlinNoise(counterNums[i], 0) * counterMax, counterMin, counterMax);
                    newVertices[i] = origVertices[i] * tempCounter;
                }
                else
                {
                    newVertices[i] = origVertices[i];
                }
            }
            mesh.vertices = newVertices;
        }

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mf.mesh = mesh;
    }

}
