/*
 * Draws a jittery line for one child of a letter. Awake picks the neighbouring siblings as
 * endpoints and stores their world positions once. Each redraw copies the width, colour and jitter
 * amount from the Letter_Line_Parent above it. Update counts frames and, after a random threshold,
 * calls Randomize to redraw the line with fresh offsets, so the shape flickers while the endpoints
 * stay where they were at Awake.
 */
using UnityEngine;

public class Letters_LineScript : MonoBehaviour
{

    public GameObject[] connectedNodes;
    int vertexCount;
    private LineRenderer lr;


    int counterThreshold = 100;
    private float randomAmount;
    private float lineWidth;
    private Letter_Line_Parent line_parent;

    private Vector3[] nodePositions_orig;
    private Vector3[] nodePositions_new;

    private int resetCounter;

    Vector3 moveAway;

    private void Awake()
    {
        int myShildIndex = 0;

        // Scans the siblings to find this object's own child index.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform == transform.parent.GetChild(i))
            {

                myShildIndex = i;
            }
        }

        line_parent = GetComponentInParent<Letter_Line_Parent>();

        connectedNodes = new GameObject[2];

        // Endpoint 0 is the previous sibling and endpoint 1 is the next one. When this is the last
        // child, endpoint 1 falls back to the previous sibling.
        connectedNodes[0] = transform.parent.GetChild(myShildIndex - 1).gameObject;
        if (myShildIndex + 1 < transform.parent.childCount)
        {
            connectedNodes[1] = transform.parent.GetChild(myShildIndex + 1).gameObject;
        }
        else
        {
            connectedNodes[1] = connectedNodes[0];
        }

        // At child index 1, both endpoints become endpoint 1.
        if (myShildIndex == 1)
            connectedNodes[0] = connectedNodes[1];

        // A name containing "start" or "end" anchors that end of the line at this object itself.
        if (gameObject.name.Contains("start"))
            connectedNodes[0] = gameObject;
        if (gameObject.name.Contains("end"))
            connectedNodes[1] = gameObject;

        lr = GetComponent<LineRenderer>();
        randomAmount = 0.05f;
        lr.startWidth = 0.1f;
        lr.endWidth = 0.1f;

        // Each endpoint gets two vertices: an even one at the endpoint and an odd one at this
        // object's origin. The four points therefore run endpoint 0, centre, endpoint 1, centre.
        vertexCount = connectedNodes.Length * 2;

        lr.positionCount = vertexCount;
        nodePositions_orig = new Vector3[connectedNodes.Length];
        nodePositions_new = new Vector3[connectedNodes.Length];

        for (int i = 0; i < nodePositions_orig.Length; i++)
        {
            nodePositions_orig[i] = connectedNodes[i].transform.position;
            nodePositions_new[i] = connectedNodes[i].transform.position;
        }
        // Update redraws once resetCounter exceeds this value, so a threshold of 3 gives a redraw
        // on the 4th frame.
        counterThreshold = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 10f));

        moveAway = new Vector3(Random.Range(-randomAmount, randomAmount), Random.Range(-randomAmount, randomAmount), Random.Range(-randomAmount, randomAmount));


        Randomize();

    }

    void Update()
    {

        resetCounter++;
        if (resetCounter > counterThreshold)
        {
            Randomize();
            resetCounter = 0;
            counterThreshold = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 10f));
        }
    }



    void Randomize()
    {


        Color randomColor = Color.white * Random.Range(0f, 1f);
        lr.startColor = line_parent.col;
        lr.endColor = line_parent.col;
        lr.startWidth = line_parent.startWidth;
        lr.endWidth = line_parent.endWidth;
        // The jitter amount is reloaded from the parent before the offsets are drawn, so a change
        // on the parent shows at the next redraw.
        this.randomAmount = line_parent.randomAmount;


        for (int i = 0; i < vertexCount; i++)
        {
            Vector3 randomOffset = new Vector3(Random.Range(-randomAmount, randomAmount), Random.Range(-randomAmount, randomAmount), Random.Range(-randomAmount, randomAmount));

            if (i % 2 == 0)
            {
                // Positions are offsets from this object. With an endpoint at (1,0,0), this object
                // at the origin and randomAmount 0.05, the vertex lands within 0.05 of (1,0,0) on
                // each axis.
                lr.SetPosition(i, nodePositions_new[i / 2] - transform.position + randomOffset);
            }
            else
            {
                lr.SetPosition(i, Vector3.zero + randomOffset);
            }
        }
    }



}
