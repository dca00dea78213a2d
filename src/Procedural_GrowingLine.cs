/*
 * Draws a 320-point LineRenderer line in a random colour from a random x position, adding one
 * point per frame by offsetting the previous point with a Perlin-noise sideways drift and a random
 * upward step. Points not yet reached sit on the newest point, so the line seems to grow. After
 * the last point it restarts at index 1 and overwrites the old path from the start.
 */
using UnityEngine;

public class Procedural_GrowingLine : MonoBehaviour
{
    public int currentVertex;
    public int vertexCount;
    private Vector3[] vertices;

    public float speed;
    private float perlinX;
    private float perlinY;
    private float perlinZ;

    public float Threshold;
    private LineRenderer lr;

    public float randSize = 1;
    public float heightRand = 0.1f;

    // Use this for initialization
    private void Start()
    {
        lr = GetComponent<LineRenderer>();
        currentVertex = 1;
        vertexCount = 320;
        transform.position = new Vector3(Random.Range(-100f, 100f), 0, 0);
        lr.SetVertexCount(vertexCount);
        vertices = new Vector3[vertexCount];
        for (int i = 0; i < vertexCount; i++)
        {
            vertices[i] = transform.position;
        }

        Material newMat = new Material(Shader.Find("Sprites/Default"));
        newMat.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        lr.material = newMat;
        perlinX = Random.Range(0f, 100f);
        perlinY = Random.Range(0f, 100f);
        perlinZ = Random.Range(0f, 100f);
    }

    // Update is called once per frame
    private void Update()
    {
        SetVertex();
    }

    private void SetVertex()
    {
        Vector3 newV = new Vector3(Random.Range(-randSize, randSize), Random.Range(0, heightRand), Random.Range(-randSize, randSize));
        // This replaces the random offset computed above, so only the Perlin x drift and a random
        // rise up to heightRand are used, with no z movement.
        newV = new Vector3((Mathf.PerlinNoise(perlinX, perlinY) - 0.5f) * randSize, Random.Range(0f, heightRand), 0);
        perlinX += speed;
        perlinY += speed;
        vertices[currentVertex] = vertices[currentVertex - 1] + newV;
        // If the new point would be more than Threshold away from the start in x, it keeps the
        // previous point's x and only rises.
        if (Mathf.Abs(vertices[currentVertex].x - transform.position.x) > Threshold)
        {
            vertices[currentVertex] = new Vector3(vertices[currentVertex - 1].x, vertices[currentVertex].y, vertices[currentVertex].z);
        }

        vertices[0] = transform.position;

        for (int i = 0; i < vertexCount; i++)
        {
            if (i > currentVertex)
            {
                vertices[i] = vertices[currentVertex];
            }
            lr.SetPosition(i, vertices[i]);
        }
        currentVertex += 1;
        if (currentVertex >= vertexCount)
        {
            currentVertex = 1;
        }
    }
}
