/*
 * Fills the line with 100 points on a circle of the given radius in the XZ plane, once, in Awake.
 */
using UnityEngine;

public class Line_DrawCircle : MonoBehaviour
{

    public LineRenderer lr;
    public float radius;

    // Use this for initialization
    void Awake()
    {
        int numberVertices = 100;
        // Dividing by 99 steps puts the last point at 2π, on top of the first, which closes the
        // circle.
        float ANGLE = (2 * Mathf.PI) / (numberVertices - 1);

        lr.positionCount = numberVertices;

        for (int i = 0; i < numberVertices; i++)
        {
            Vector3 tempPos = new Vector3(Mathf.Sin(ANGLE * i) * radius, 0, Mathf.Cos(ANGLE * i) * radius);
            lr.SetPosition(i, tempPos);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
