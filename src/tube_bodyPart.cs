/*
 * Rebuilds a TubeRenderer every frame from joint positions. It places five vertices per segment
 * between consecutive joints plus one on the last joint. Each vertex is pushed off by its own
 * drifting random offset and given a radius that tapers toward the end.
 */
using UnityEngine;

public class tube_bodyPart : MonoBehaviour {

	public GameObject[] joints;
	TubeRenderer tr;
	float radius;
	float offsetRadius;
	public Color color;

	Vector3[] randomOffset;
	Vector3[] randomRandomOffset;
	float[] angles;

	int jointMultiplier;
	void Start () {
		jointMultiplier = 5;
		radius = 0.2f;
		offsetRadius = 2f;

		tr = GetComponent<TubeRenderer> ();
		// N joints give (N-1)*5+1 vertices, e.g. 3 joints give 11.
		tr.vertices = new TubeRenderer.TubeVertex[(joints.Length-1) * jointMultiplier+1];

		randomOffset = new Vector3[tr.vertices.Length];
		randomRandomOffset = new Vector3[tr.vertices.Length];
		angles = new float[randomRandomOffset.Length];

		for (int a = 0; a < randomOffset.Length; a++) {
			randomOffset [a] = Random.onUnitSphere;
			randomRandomOffset [a] = Random.onUnitSphere/40f;
			angles [a] = Random.Range (0f, 3f);
		}

		if (gameObject.name.Contains ("Spine")) {
		}
	}
	
	// Update is called once per frame
	void Update () {

		transform.position = Vector3.zero;

		for (int a = 0; a < tr.vertices.Length; a++) {
			Vector3 pos;
			if (a % jointMultiplier == 0) {
				pos = joints [a / jointMultiplier].transform.position;
			} else {
				// Vertex a sits between joint a/5 and the next at fraction (a%5)/5; e.g. a=7 lies
				// 40% of the way from joint 1 to joint 2.
				pos = Vector3.Lerp (joints [a / jointMultiplier].transform.position, joints [a / jointMultiplier + 1].transform.position, ((float)a % jointMultiplier) / (jointMultiplier));
			}

			// The radius is 0.08 per remaining vertex, so with 11 vertices it runs from 0.88 at
			// the first to 0.08 at the last.
			tr.vertices [a] = new TubeRenderer.TubeVertex (pos + randomOffset [a] * offsetRadius, (radius * (0.4f * (tr.vertices.Length - a))), color);
		}

		for (int a = 0; a < randomOffset.Length; a++) {
			// Each offset drifts along its own small random direction scaled by the sine of a
			// growing per-vertex angle, so it swings back and forth rather than moving steadily
			// one way.
			randomOffset [a] += randomRandomOffset [a] * Mathf.Sin (angles [a]);
		}

		for (int a = 0; a < angles.Length; a++) {
			angles [a] += Time.deltaTime;
		}
	}

	void OnDrawGizmos(){
	}
}
