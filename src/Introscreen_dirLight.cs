/*
 * Slowly wanders a light's rotation: pitch drifts between about 40 and 90 degrees and yaw between
 * about -90 and 90, each reversing at its bound, by random steps of up to 20 degrees per second.
 */
using UnityEngine;

public class Introscreen_dirLight : MonoBehaviour {

	float x;
	float y;

	bool xFlip;
	bool yFlip;

	static float speed = 20f;

	// Use this for initialization
	void Start () {
		x = Random.Range(40, 90);
		y = Random.Range(-90, 90);
	}
	
	// Update is called once per frame
	void Update () {
		if(x > 90f){
			xFlip = true;
		} if (x < 40f){
			xFlip = false;
		} if (y > 90){
			yFlip = true;
		} if (y < -90){
			yFlip = false;
		}
		if(xFlip){
			x -= Random.Range(0f, Time.deltaTime*speed);
		} else {
			x += Random.Range(0f, Time.deltaTime*speed);
		}

		if(yFlip){
			y -= Random.Range(0f, Time.deltaTime*speed);
		} else {
			y += Random.Range(0f, Time.deltaTime*speed);
		}

		transform.eulerAngles = new Vector3(x,y,0);
	}
}
