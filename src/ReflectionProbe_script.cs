/*
 * Mirrors the main camera's position through the plane Y = 0 every frame, keeping X and Z.
 */
using UnityEngine;

public class ReflectionProbe_script : MonoBehaviour {

	GameObject mainCam;

	void Start () {
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
	}
	

	void Update () {
		Vector3 mainCamPos = mainCam.transform.position;
		transform.position = new Vector3 (mainCamPos.x, -mainCamPos.y, mainCamPos.z);
	}
}
