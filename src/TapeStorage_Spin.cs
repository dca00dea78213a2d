/*
 * Spins the object about local X at a random 500 to 1000 degrees per second, chosen once.
 */
using UnityEngine;

public class TapeStorage_Spin : MonoBehaviour {
	private Vector3 angle;
	private float speed;
	void Start () {
		angle = new Vector3(0.0f, 90.0f, 90.0f);
		speed = Random.Range(500.0f, 1000.0f);
	}
	void Update () {
		transform.localEulerAngles = angle;
		angle = angle + new Vector3(speed, 0.0f, 0.0f) * Time.deltaTime;
	}
}
