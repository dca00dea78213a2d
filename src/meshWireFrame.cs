/*
 * Draws a mesh as a flickering wireframe by feeding the mesh's vertex positions to a LineRenderer
 * every frame. Start sizes the line from the vertex count times meshIncrease. Update rebuilds
 * every point and randomly jitters some of them.
 */
using UnityEngine;

public class meshWireFrame : MonoBehaviour {
	
	private LineRenderer lr;
	private int count;
	private Mesh mesh;
	private MeshRenderer mr;
	public int meshIncrease = 1;

	public float meshInstantiateRandom, lineSize, noiseSize, noiseChance;

	private Vector3[] initPosArray;
	
	// Use this for initialization
	void Start () {
		mesh = GetComponent<MeshFilter> ().mesh;
		lr = GetComponent<LineRenderer> ();
		mr = GetComponent<MeshRenderer> ();
		// Each vertex is repeated meshIncrease times in a row. For example, 8 vertices with
		// meshIncrease 2 give 16 line points.
		count = mesh.vertices.Length * meshIncrease;
		lr.SetVertexCount (count);

		initPosArray = new Vector3[count];

		print (count);
		// Fills initPosArray with copies jittered by up to meshInstantiateRandom on each axis and
		// scaled by lineSize. Update does not read it.
		for (int i = 0; i < count; i++) {
			for (int j = 0; j < meshIncrease; j++) {
				if (meshIncrease * i + j < count) {
					Vector3 v = mesh.vertices [i / meshIncrease];
					v = new Vector3(v.x + Random.Range(-meshInstantiateRandom, meshInstantiateRandom), v.y + Random.Range(-meshInstantiateRandom, meshInstantiateRandom), v.z + Random.Range(-meshInstantiateRandom, meshInstantiateRandom));

					v = v * lineSize;

					initPosArray [i] = v;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < count; i++) {
			// Integer division maps line points to vertices: with meshIncrease 2, points 0 and 1
			// both use vertex 0.
			Vector3 v = mesh.vertices [i / meshIncrease];

			// Each point is jittered independently, with probability noiseChance per frame, by up
			// to noiseSize on each axis before scaling.
			if (Random.Range (0f, 1f) < noiseChance) {
				v = new Vector3 (v.x + Random.Range (-noiseSize, noiseSize), v.y + Random.Range (-noiseSize, noiseSize), v.z + Random.Range (-noiseSize, noiseSize));
			}
			v = v * lineSize;
			lr.SetPosition (i, v);

		}
		
	}
}
