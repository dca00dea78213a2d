using UnityEngine;

public class treadmill_parent_script : MonoBehaviour
{

    Vector3[] points;
    GameObject[] cubes;

    private void Awake()
    {
        points = new Vector3[transform.childCount - 1]; // minus one to exlude the spline object

        //1.get points
        //starting at 1 EXCLUDES the main spline object
        for (int i = 1; i < transform.childCount; i++)
        {
            points[i - 1] = transform.GetChild(i).localPosition;
        }

        //2. give points to a new object
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {

            //convert the position of "i" to where its located on the points array
            float points_orig_num = (i / (float)(transform.GetChild(0).childCount - 1) * points.Length);

            transform.GetChild(0).GetChild(i).gameObject.GetComponent<treadmill_child_script>().SetPoints(points, points_orig_num);
        }
    }

	// Update is called once per frame
	void Update ()
    {

	
	}

    private void OnDrawGizmos()
    {
        for(int i = 1; i < transform.childCount - 1; i++)
        {
            Gizmos.DrawLine(transform.GetChild(i).position, transform.GetChild(i + 1).position);
            Gizmos.DrawSphere(transform.GetChild(i).position, 0.1f);
        }
    }

    public Vector3[] GetPoints()
    {
        return points;
    }
}
