/*
 * Swings this object's parent open once, on the first collision: plays the sound, disables the box
 * collider, and eases the parent's Y rotation toward -175 degrees.
 */
using UnityEngine;
using System.Collections;

public class Moving_door : MonoBehaviour {

	bool opened;
	AudioSource asource;

	void Start () {
		asource = GetComponent <AudioSource>();
	}

	void Update () {
	
	}

	void OnCollisionEnter(Collision col){
		if (opened == false){
			asource.Play ();
		opened = true;
		GetComponent <BoxCollider>().enabled = false;
		StartCoroutine (SpinDoorOpen ());
		}

	}

	IEnumerator SpinDoorOpen(){
		float angle = transform.parent.localEulerAngles.y;
		int frames = 500;
		for (int i = 0; i < frames; i++){
			// Each step closes 10% of the remaining gap; steps wait three fixed timesteps, about
			// 0.06 s by default, so 500 steps take roughly 30 seconds.
			angle = Mathf.Lerp (angle, -175f, 0.1f);
			transform.parent.localEulerAngles = new Vector3 (0, angle, 0);
			yield return new WaitForSeconds (Time.fixedDeltaTime * 3);
		}
		yield return null;
	}
}
