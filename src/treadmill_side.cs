/*
 * Builds TubeRenderer vertices from the treadmill's path points, offset by this object's world
 * position, each with the set radius and coloured red.
 */
using UnityEngine;

public class treadmill_side : MonoBehaviour {

    public treadmill_parent_script treadmill_script;


    Vector3[] points_parent;
    public float radius;

	// Use this for initialization
	void Start ()
    {
        // Runs in Start, after the parent has filled its points in Awake.
        points_parent = treadmill_script.GetPoints();

        TubeRenderer tubeRend = GetComponent<TubeRenderer>();

        tubeRend.vertices = new TubeRenderer.TubeVertex[points_parent.Length];

        for (int i = 0; i < tubeRend.vertices.Length; i++)
        {
            tubeRend.vertices[i] = new TubeRenderer.TubeVertex(points_parent[i] + transform.position, radius, Color.red);
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
