/*
 * Positions this object once, in Awake, by blending from a random position and rotation toward a
 * fixed pose according to how far along X the player is.
 */
using UnityEngine;

public class RandomBars : MonoBehaviour {

	GameObject player;
	float lerpVal;
	Vector3 startPos;
	Vector3 endPos;
	Vector3 startAngle;
	Vector3 endAngle;

	float range = 40;

	void Awake(){

		player = GameObject.FindGameObjectWithTag ("Player");
		startPos = new Vector3 (Random.Range (-range, range), Random.Range (-range, range), Random.Range (-range, range));
		endPos = new Vector3 (65, 1.5f, 1.5f);

		startAngle = new Vector3 (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360));
		endAngle = new Vector3 (0, 0, 0);

		// Player X of -40 gives 0, the fully random pose; 21.5 gives 1, the fixed pose.
		// Vector3.Lerp clamps values outside that range.
		lerpVal = (player.transform.position.x + 40) / 61.5f;

		transform.position = Vector3.Lerp (startPos, endPos, lerpVal);
		transform.eulerAngles = Vector3.Lerp (startAngle, endAngle, lerpVal);

	}

	void Update () {
	
	}
}
