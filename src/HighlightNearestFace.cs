/*
 * Builds a 25 by 25 ProBuilder plane, then each frame moves this transform along a Perlin-noise
 * path over it. It paints blue the face whose centre is closest in the plane's local space, and
 * paints the previously marked face white again. Only the marked face is remembered between
 * frames, so the colours stay correct only while nothing else recolours the plane.
 */
using ProBuilder2.Common;
using UnityEngine;

// Example script that moves a transform (representing the player) around
// and highlights the face of the target pb_Object nearest to it.
public class HighlightNearestFace : MonoBehaviour 
{
	pb_Object target = null;
	pb_Face nearest = null;		// track the nearest previous face for cleanup

	public float travel = 50f;
	public float speed = 0.2f;

	// Generate a plane for this example.
	void Start()
	{
		target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
		target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);
		target.ToMesh();
		target.Refresh();
		
		Camera cam = Camera.main;
		cam.transform.position = new Vector3(25f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
	}

	// Slide the player around the screen in a pseudo-random fashion.
	void Update()
	{
		float t = Time.time * speed;
		Vector3 playerPosition = new Vector3( Mathf.PerlinNoise(t, t) * travel, 2f, Mathf.PerlinNoise(t+1f,t+1f) * travel);
		transform.position = playerPosition;

		if(target == null)
		{
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}

		// The player position is brought into the plane's local space because FaceCenter averages
		// local vertex positions.
		var p = target.transform.InverseTransformPoint(transform.position);

		if(nearest != null)
			target.SetFaceColor(nearest, Color.white);

		int count = target.faces.Length;

		float minDist = Mathf.Infinity;

		nearest = target.faces[0];

		for(int i = 0; i < count; i++)
		{
			float faceDist = Vector3.Distance(p, FaceCenter(target, target.faces[i]));

			if(faceDist < minDist)
			{
				minDist = faceDist;
				nearest = target.faces[i];
			}
		}

		target.SetFaceColor(nearest, Color.blue);

		target.RefreshColors();
	}

	/// <summary>
	/// Averages each distinct vertex once, so vertices shared by the face's triangles don't pull
	/// the centre toward themselves; corners (0,0,0), (2,0,0), (0,0,2) and (2,0,2) give (1,0,1).
	/// </summary>
	Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] v = pb.vertices;
		Vector3 c = Vector3.zero;

		foreach(int i in face.distinctIndices)
		{
			c.x += v[i].x;
			c.y += v[i].y;
			c.z += v[i].z;
		}
		
		float f = face.distinctIndices.Length;

		c[0] /= f;
		c[1] /= f;
		c[2] /= f;

		return c;
	}
}
