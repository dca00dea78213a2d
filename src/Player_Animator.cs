/*
 * Wraps an Animator, choosing clips through an integer state parameter (0 idle, 1 walk, 2 crouch
 * walk, 3 crouch idle) and scaling playback speed with movement speed; Death and Reborn play named
 * states directly. Awake leaves the character in crouch idle.
 */
using UnityEngine;

public class Player_Animator : MonoBehaviour {

	Animator anim;
	static float walkAnimRatio;
	static float crouchAnimRatio;

	void Awake () {
		//called this way bc called from objects
		anim = GetComponent <Animator>();
		walkAnimRatio = 0.18f;
		crouchAnimRatio = 0.25f;

		CrouchingAnim (1);
		CrouchingIdleAnim ();
	}

	void Update () {
	
	}

	public void IdleAnim(){
		// Speed is not reset here, so the last walking speed stays in effect.
		anim.SetInteger ("state", 0);
	}

	public void WalkAnim(float velocityMagnitude){
		anim.SetInteger ("state", 1);
		// Example: a magnitude of 5 gives a speed of 0.9.
		anim.speed = velocityMagnitude * walkAnimRatio;
	}

	public void CrouchingAnim(float velocityMagnitude){
		anim.SetInteger ("state", 2);
		anim.speed = velocityMagnitude * crouchAnimRatio;

		// The floored quotient changes every 0.34 of a loop: normalizedTime 0.5 gives 1, odd, so
		// false; 0.7 gives 2, even, so true.
		if (Mathf.Floor (anim.GetCurrentAnimatorStateInfo(0).normalizedTime / 0.34f) % 2 == 0){
			anim.SetBool ("crouchWalkRight", true);
		} else {
			anim.SetBool ("crouchWalkRight", false);
		}
	}

	public void CrouchingIdleAnim(){
		anim.SetInteger ("state", 3);
	}

	public void Death(){
		anim.Play ("dying");
	}

	public void Reborn(){
		anim.Play ("crouch_idle");
	}
}
