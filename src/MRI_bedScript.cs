/*
 * Moves the object back and forth along its local Z axis on a sine wave, each instance starting at
 * a random phase.
 */
using UnityEngine;

public class MRI_bedScript : MonoBehaviour {

	float movementFloat;
	float localZ;

	void Start () {
		movementFloat = Random.Range (0f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		movementFloat += Time.deltaTime;
		// Sine times 1.25 plus 0.75 keeps local Z between -0.5 and 2.0.
		localZ = Mathf.Sin (movementFloat) * 1.25f + 0.75f;
		transform.localPosition = new Vector3 (0, 0, localZ);
	}
}
