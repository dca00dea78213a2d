/*
 * Pressing Space fills the LineRenderer with vertCount random points inside a cube reaching
 * randRange in each direction from the line's origin.
 */
using UnityEngine;

public class skillManager_visuals : MonoBehaviour
{
    LineRenderer lr;
    public int vertCount = 90;
    public float randRange = 100;
    

    void Start ()
    {
        lr = GetComponent<LineRenderer>();
    }
	
	void Update ()
    {
        if (Input.GetKeyDown (KeyCode.Space)){
            SetNewPositions();
        }

    }

    void SetNewPositions()
    {
        // The vertex count is set first, so SetPosition stays within range.
        lr.positionCount = vertCount;
        for (int i = 0; i < vertCount; i++)
        {
            float xCoord = UnityEngine.Random.Range(-randRange, randRange);
            float yCoord = UnityEngine.Random.Range(-randRange, randRange);
            float zCoord = UnityEngine.Random.Range(-randRange, randRange);

            lr.SetPosition(i, new Vector3(xCoord, yCoord, zCoord));
        }
    }
}
