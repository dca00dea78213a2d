/*
 * Moves one cube along a path received from the parent through SetPoints. points_orig_num is the
 * index of the segment start and lerpVal is the fraction along that segment, so the cube advances
 * one segment per second. Position and yaw are both blended between neighbouring points.
 */
using UnityEngine;

public class treadmill_child_script : MonoBehaviour
{
    private Vector3[] points;
    private float points_orig_num;
    private float lerpVal ;


    // Use this for initialization
    void Start ()
    {
        // Takes the fractional part of the starting place; for example, 2.5 starts halfway along
        // segment 2 to 3. SetPoints must have run already.
        lerpVal = points_orig_num % 1f;
    }
	
	// Update is called once per frame
	void Update ()
    {

        lerpVal += Time.deltaTime;
        if(lerpVal >= 1)
        {
            lerpVal = lerpVal % 1f;
            points_orig_num++;
        }

        // Wraps to the first point once the last segment is finished; lerpVal carries over.
        if (points_orig_num >= points.Length - 1) // NO MO OUT OF BOUNDS
        {
            points_orig_num = 0;
        }

        int lowerBoundToLerp = Mathf.FloorToInt(points_orig_num);
        transform.localPosition = Vector3.Lerp(points[lowerBoundToLerp], points[lowerBoundToLerp + 1], lerpVal);

        // Blends from this segment's heading to the next segment's heading.
        transform.localEulerAngles = Vector3.Lerp(CalculateAngle(points, lowerBoundToLerp), CalculateAngle(points, lowerBoundToLerp + 1), lerpVal);


    }

    public void SetPoints(Vector3[] points_array_arg, float num_arg)
    {
        points = points_array_arg;
        points_orig_num = num_arg;
    }


    Vector3 CalculateAngle(Vector3[] points_array, float num_arg)
    {
        int lowerBound = Mathf.FloorToInt(num_arg);
        // At the last point there is no next point, so the previous segment's heading is used.
        // Vector3.Angle is unsigned, giving yaw from 0 to 180.
        if (num_arg < (points_array.Length - 1))
        {
            return new Vector3(0, Vector3.Angle(Vector3.right, points_array[lowerBound + 1] - points_array[lowerBound]), 0);
        }
        else
        {
            return new Vector3(0, Vector3.Angle(Vector3.right, points_array[lowerBound] - points_array[lowerBound - 1]), 0);
        }
    }
}
