/*
 * Moves a 2D body sideways toward the world point tracked by Input_script on the main camera at a
 * fixed 1.5 units per second, stopping and idling within 0.3 units of it and mirroring the sprite
 * to face the direction of travel.
 */
using UnityEngine;

public class Player_script : MonoBehaviour {

	Input_script inputScr;
	Animator anim;
	Rigidbody2D rbd;

	void Start () {
		inputScr = GameObject.FindGameObjectWithTag("MainCamera").GetComponent <Input_script>();

		anim = GetComponent <Animator>();
		rbd = GetComponent <Rigidbody2D>();
	}

	void Update () {
		if (Mathf.Abs (transform.position.x - inputScr.touchPointToWorld.x) < 0.3f){
			anim.Play ("idle");
			rbd.velocity = new Vector2 (0, 0);
		} else {
			anim.Play ("anim");

			Vector2 newVector = new Vector2 (inputScr.touchPointToWorld.x - transform.position.x, 0);
			// Normalising makes the vector unit length, so the speed does not depend on distance.
			newVector.Normalize ();

			if (newVector.x > 0){
				transform.localScale = new Vector3 (-1f, 1f, 1f);
			} else {
				transform.localScale = new Vector3 (1f, 1f, 1f);
			}
			rbd.velocity = newVector * 1.5f;
		}
	}
}
